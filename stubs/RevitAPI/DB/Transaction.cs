// Stand-in for the host program's API (not the real thing): transactions and failure handling.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Error }

    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    /// <summary>A failure the host posted; the stand-in posts none.</summary>
    public class FailureMessageAccessor { }

    public class FailuresAccessor
    {
        readonly List<FailureMessageAccessor> m_messages = new List<FailureMessageAccessor>();

        internal FailuresAccessor(Document document) { Document = document; }

        public Document Document { get; }
        public IList<FailureMessageAccessor> GetFailureMessages() => m_messages;
        public void DeleteAllWarnings() => m_messages.Clear();
    }

    public class FailureHandlingOptions
    {
        IFailuresPreprocessor m_preprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { m_preprocessor = preprocessor; return this; }
        public IFailuresPreprocessor GetFailuresPreprocessor() => m_preprocessor;
        /// <summary>
        /// The argument is ignored here; the host stores the setting and returns it through
        /// GetClearAfterRollback.
        /// </summary>
        public FailureHandlingOptions SetClearAfterRollback(bool clear) { return this; }
    }

    /// <summary>Changes between Start and RollBack are undone; Commit runs the failures preprocessor.</summary>
    public class Transaction : IDisposable
    {
        readonly Document m_document;
        FailureHandlingOptions m_options = new FailureHandlingOptions();
        string m_name;
        TransactionStatus m_status = TransactionStatus.Uninitialized;
        Action m_restore;

        public Transaction(Document document) : this(document, "") { }
        public Transaction(Document document, string name)
        {
            m_document = document;
            m_name = name;
        }

        public void SetName(string name) => m_name = name;
        public string GetName() => m_name;
        public TransactionStatus GetStatus() => m_status;
        public FailureHandlingOptions GetFailureHandlingOptions() => m_options;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => m_options = options;

        public TransactionStatus Start()
        {
            if (m_document.OpenTransaction != null) throw new Exceptions.InvalidOperationException("The document has a transaction open already.");
            m_restore = m_document.Snapshot();
            m_document.OpenTransaction = this;
            return m_status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (m_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            IFailuresPreprocessor preprocessor = m_options.GetFailuresPreprocessor();
            // The stub calls the preprocessor on every commit, with an accessor that holds no
            // failures; the host calls it only when failures have been posted.
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor(m_document)) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            m_document.OpenTransaction = null;
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            // A transaction that was never started only returns its current status here, where the
            // host throws an InvalidOperationException.
            if (m_status != TransactionStatus.Started) return m_status;
            m_restore();
            m_document.OpenTransaction = null;
            return m_status = TransactionStatus.RolledBack;
        }

        public void Dispose() => RollBack();
    }
}
