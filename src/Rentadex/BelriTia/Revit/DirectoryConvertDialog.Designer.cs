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

        void InitializeComponent()
        {
            this.mainLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.dataGroup = new System.Windows.Forms.GroupBox();
            this.dataLayout = new System.Windows.Forms.TableLayoutPanel();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.targetLabel = new System.Windows.Forms.Label();
            this.sourcePath = new System.Windows.Forms.TextBox();
            this.targetPath = new System.Windows.Forms.TextBox();
            this.sourceSelect = new System.Windows.Forms.Button();
            this.targetSelect = new System.Windows.Forms.Button();
            this.folderSelect = new System.Windows.Forms.FolderBrowserDialog();
            this.lodGroup = new System.Windows.Forms.GroupBox();
            this.lodLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.lodLow = new System.Windows.Forms.CheckBox();
            this.lodMedium = new System.Windows.Forms.CheckBox();
            this.lodHigh = new System.Windows.Forms.CheckBox();
            this.colorGroup = new System.Windows.Forms.GroupBox();
            this.colorLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.colorSketch = new System.Windows.Forms.RadioButton();
            this.colorRender = new System.Windows.Forms.RadioButton();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.optionsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.hiddenLinesOption = new System.Windows.Forms.CheckBox();
            this.dirGroup = new System.Windows.Forms.GroupBox();
            this.dirLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.withExt = new System.Windows.Forms.RadioButton();
            this.withoutExt = new System.Windows.Forms.RadioButton();
            this.controlLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.mainLayout.SuspendLayout();
            this.dataGroup.SuspendLayout();
            this.dataLayout.SuspendLayout();
            this.lodGroup.SuspendLayout();
            this.lodLayout.SuspendLayout();
            this.colorGroup.SuspendLayout();
            this.colorLayout.SuspendLayout();
            this.optionsGroup.SuspendLayout();
            this.optionsLayout.SuspendLayout();
            this.dirGroup.SuspendLayout();
            this.dirLayout.SuspendLayout();
            this.controlLayout.SuspendLayout();
            this.SuspendLayout();
            //
            // mainLayout
            //
            this.mainLayout.AutoSize = true;
            this.mainLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mainLayout.Location = new System.Drawing.Point(0, 0);
            this.mainLayout.Name = "mainLayout";
            this.mainLayout.Padding = new System.Windows.Forms.Padding(6);
            this.mainLayout.Controls.Add(this.dataGroup);
            this.mainLayout.Controls.Add(this.lodGroup);
            this.mainLayout.Controls.Add(this.colorGroup);
            this.mainLayout.Controls.Add(this.optionsGroup);
            this.mainLayout.Controls.Add(this.dirGroup);
            this.mainLayout.Controls.Add(this.controlLayout);
            //
            // dataGroup
            //
            this.dataGroup.Name = "dataGroup";
            this.dataGroup.Size = new System.Drawing.Size(500, 80);
            this.dataGroup.Text = "Verzeichnisse";
            this.dataGroup.Controls.Add(this.dataLayout);
            //
            // dataLayout
            //
            this.dataLayout.AutoSize = true;
            this.dataLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dataLayout.ColumnCount = 3;
            this.dataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dataLayout.RowCount = 2;
            this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dataLayout.Location = new System.Drawing.Point(6, 19);
            this.dataLayout.Name = "dataLayout";
            this.dataLayout.Controls.Add(this.sourceLabel, 0, 0);
            this.dataLayout.Controls.Add(this.sourcePath, 1, 0);
            this.dataLayout.Controls.Add(this.sourceSelect, 2, 0);
            this.dataLayout.Controls.Add(this.targetLabel, 0, 1);
            this.dataLayout.Controls.Add(this.targetPath, 1, 1);
            this.dataLayout.Controls.Add(this.targetSelect, 2, 1);
            //
            // sourceLabel
            //
            this.sourceLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Text = "Quellverzeichnis:";
            //
            // sourcePath
            //
            this.sourcePath.Name = "sourcePath";
            this.sourcePath.Size = new System.Drawing.Size(260, 20);
            //
            // sourceSelect
            //
            this.sourceSelect.AutoSize = true;
            this.sourceSelect.Name = "sourceSelect";
            this.sourceSelect.Text = "Durchsuchen...";
            this.sourceSelect.Click += new System.EventHandler(this.sourceSelect_Click);
            //
            // targetLabel
            //
            this.targetLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.targetLabel.AutoSize = true;
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Text = "Zielverzeichnis:";
            //
            // targetPath
            //
            this.targetPath.Name = "targetPath";
            this.targetPath.Size = new System.Drawing.Size(260, 20);
            //
            // targetSelect
            //
            this.targetSelect.AutoSize = true;
            this.targetSelect.Name = "targetSelect";
            this.targetSelect.Text = "Durchsuchen...";
            this.targetSelect.Click += new System.EventHandler(this.targetSelect_Click);
            //
            // lodGroup
            //
            this.lodGroup.Name = "lodGroup";
            this.lodGroup.Size = new System.Drawing.Size(500, 48);
            this.lodGroup.Text = "Detaillierungsgrad";
            this.lodGroup.Controls.Add(this.lodLayout);
            //
            // lodLayout
            //
            this.lodLayout.AutoSize = true;
            this.lodLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.lodLayout.Location = new System.Drawing.Point(6, 19);
            this.lodLayout.Name = "lodLayout";
            this.lodLayout.Controls.Add(this.lodLow);
            this.lodLayout.Controls.Add(this.lodMedium);
            this.lodLayout.Controls.Add(this.lodHigh);
            //
            // lodLow
            //
            this.lodLow.AutoSize = true;
            this.lodLow.Name = "lodLow";
            this.lodLow.Text = "Niedrig";
            //
            // lodMedium
            //
            this.lodMedium.AutoSize = true;
            this.lodMedium.Name = "lodMedium";
            this.lodMedium.Text = "Mittel";
            //
            // lodHigh
            //
            this.lodHigh.AutoSize = true;
            this.lodHigh.Checked = true;
            this.lodHigh.Name = "lodHigh";
            this.lodHigh.Text = "Hoch";
            //
            // colorGroup
            //
            this.colorGroup.Name = "colorGroup";
            this.colorGroup.Size = new System.Drawing.Size(500, 48);
            this.colorGroup.Text = "Farben";
            this.colorGroup.Controls.Add(this.colorLayout);
            //
            // colorLayout
            //
            this.colorLayout.AutoSize = true;
            this.colorLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.colorLayout.Location = new System.Drawing.Point(6, 19);
            this.colorLayout.Name = "colorLayout";
            this.colorLayout.Controls.Add(this.colorSketch);
            this.colorLayout.Controls.Add(this.colorRender);
            //
            // colorSketch
            //
            this.colorSketch.AutoSize = true;
            this.colorSketch.Name = "colorSketch";
            this.colorSketch.Text = "Skizzenfarben";
            //
            // colorRender
            //
            this.colorRender.AutoSize = true;
            this.colorRender.Checked = true;
            this.colorRender.Name = "colorRender";
            this.colorRender.Text = "Renderfarben";
            //
            // optionsGroup
            //
            this.optionsGroup.Name = "optionsGroup";
            this.optionsGroup.Size = new System.Drawing.Size(500, 48);
            this.optionsGroup.Text = "Optionen";
            this.optionsGroup.Controls.Add(this.optionsLayout);
            //
            // optionsLayout
            //
            this.optionsLayout.AutoSize = true;
            this.optionsLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.optionsLayout.Location = new System.Drawing.Point(6, 19);
            this.optionsLayout.Name = "optionsLayout";
            this.optionsLayout.Controls.Add(this.hiddenLinesOption);
            //
            // hiddenLinesOption
            //
            this.hiddenLinesOption.AutoSize = true;
            this.hiddenLinesOption.Name = "hiddenLinesOption";
            this.hiddenLinesOption.Text = "Verdeckte Linien";
            //
            // dirGroup
            //
            this.dirGroup.Name = "dirGroup";
            this.dirGroup.Size = new System.Drawing.Size(500, 48);
            this.dirGroup.Text = "Zielordner benennen";
            this.dirGroup.Controls.Add(this.dirLayout);
            //
            // dirLayout
            //
            this.dirLayout.AutoSize = true;
            this.dirLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dirLayout.Location = new System.Drawing.Point(6, 19);
            this.dirLayout.Name = "dirLayout";
            this.dirLayout.Controls.Add(this.withExt);
            this.dirLayout.Controls.Add(this.withoutExt);
            //
            // withExt
            //
            this.withExt.AutoSize = true;
            this.withExt.Name = "withExt";
            this.withExt.Text = "Mit Dateiendung";
            //
            // withoutExt
            //
            this.withoutExt.AutoSize = true;
            this.withoutExt.Checked = true;
            this.withoutExt.Name = "withoutExt";
            this.withoutExt.Text = "Ohne Dateiendung";
            //
            // controlLayout
            //
            this.controlLayout.AutoSize = true;
            this.controlLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.controlLayout.Name = "controlLayout";
            this.controlLayout.Size = new System.Drawing.Size(500, 30);
            this.controlLayout.Controls.Add(this.cancelButton);
            this.controlLayout.Controls.Add(this.okButton);
            //
            // cancelButton
            //
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = "Abbrechen";
            //
            // okButton
            //
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            //
            // DirectoryConvertDialog
            //
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DirectoryConvertDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BelriTia";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DirectoryConvertDialog_FormClosing);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.dataGroup.ResumeLayout(false);
            this.dataGroup.PerformLayout();
            this.dataLayout.ResumeLayout(false);
            this.dataLayout.PerformLayout();
            this.lodGroup.ResumeLayout(false);
            this.lodGroup.PerformLayout();
            this.lodLayout.ResumeLayout(false);
            this.lodLayout.PerformLayout();
            this.colorGroup.ResumeLayout(false);
            this.colorGroup.PerformLayout();
            this.colorLayout.ResumeLayout(false);
            this.colorLayout.PerformLayout();
            this.optionsGroup.ResumeLayout(false);
            this.optionsGroup.PerformLayout();
            this.optionsLayout.ResumeLayout(false);
            this.optionsLayout.PerformLayout();
            this.dirGroup.ResumeLayout(false);
            this.dirGroup.PerformLayout();
            this.dirLayout.ResumeLayout(false);
            this.dirLayout.PerformLayout();
            this.controlLayout.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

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
