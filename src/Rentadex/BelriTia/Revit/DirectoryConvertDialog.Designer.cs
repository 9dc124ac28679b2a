namespace Rentadex.BelriTia.Revit
{
    using System.Windows.Forms;

    partial class DirectoryConvertDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructs the <see cref="DirectoryConvertDialog"/>.
        /// </summary>
        public DirectoryConvertDialog()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer

        void sourceSelect_Click(object sender, System.EventArgs e)
        {
            folderSelect.Description = sourceLabel.Text;
            folderSelect.SelectedPath = sourcePath.Text;
            folderSelect.ShowNewFolderButton = false;
            if (folderSelect.ShowDialog() == DialogResult.OK)
                sourcePath.Text = folderSelect.SelectedPath;
        }

        void targetSelect_Click(object sender, System.EventArgs e)
        {
            folderSelect.Description = targetLabel.Text;
            folderSelect.SelectedPath = targetPath.Text;
            folderSelect.ShowNewFolderButton = true;

            if (folderSelect.ShowDialog() == DialogResult.OK)
                targetPath.Text = folderSelect.SelectedPath;
        }

        public string SourceDirectory
        {
            get { return sourcePath.Text; }
            set { sourcePath.Text = value; }
        }

        public string TargetDirectory
        {
            get { return targetPath.Text; }
            set { targetPath.Text = value; }
        }

        public int LevelOfDetail
        {
            get {
                int result = lodLow.Checked ? 1 : 0;
                result += lodMedium.Checked ? 2 : 0;
                result += lodHigh.Checked ? 4 : 0;
                return result;
            }
            set {
                if ((value & 1) != 0) lodLow.Checked = true;
                if ((value & 2) != 0) lodMedium.Checked = true;
                if ((value & 4) != 0) lodHigh.Checked = true;
            }
        }

        public bool DirectoryWithExtension
        {
            get { return withExt.Checked; }
            set { withExt.Checked = value; }
        }

        public bool HiddenLines
        {
            get { return hiddenLinesOption.Checked; }
            set { hiddenLinesOption.Checked = value; }
        }

        public bool RenderingColors
        {
            get { return colorRender.Checked; }
            set {
                if (value)
                    colorRender.Checked = true;
                else
                    colorSketch.Checked = true;
            }
        }

        void DirectoryConvertDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool error = false;

            if (DialogResult == DialogResult.OK) {
                if (! System.IO.Directory.Exists(SourceDirectory)) error = true;
                if (! System.IO.Directory.Exists(TargetDirectory)) {
                    try {
                        System.IO.Directory.CreateDirectory(TargetDirectory);
                    } catch (System.Exception) {
                        error = true;
                    }
                }

                if (error) {
                    System.Windows.Forms.MessageBox.Show("Bitte Verzeichnisangaben prüfen.", "BelriTia");
                    e.Cancel = true;
                }
            }
        }

        #endregion
    }
}
