/*
 * Declares the controls of a modal dialog that collects a source directory, a target directory and
 * conversion options. The designer partial builds, lays out and wires these controls, and its
 * public properties read and write them directly, so the controls themselves hold all of the
 * dialog's state.
 */
namespace Rentadex.BelriTia.Revit
{
    using System.Windows.Forms;

    public partial class DirectoryConvertDialog : Form
    {
        private System.Windows.Forms.FlowLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox dataGroup;
        private System.Windows.Forms.TableLayoutPanel dataLayout;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.Label targetLabel;
        private System.Windows.Forms.TextBox sourcePath;
        private System.Windows.Forms.TextBox targetPath;
        private System.Windows.Forms.Button sourceSelect;
        private System.Windows.Forms.Button targetSelect;
        /// <summary>
        /// Both Browse buttons share this one folder browser. Each click handler resets its
        /// description, starting path and new-folder button before showing it.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderSelect;
        private System.Windows.Forms.GroupBox lodGroup;
        private System.Windows.Forms.FlowLayoutPanel lodLayout;
        /// <summary>
        /// Low, medium and high map to bits 1, 2 and 4 of LevelOfDetail, so with only High checked
        /// the property reads 4.
        /// </summary>
        private CheckBox lodLow;
        private CheckBox lodMedium;
        private CheckBox lodHigh;
        private System.Windows.Forms.GroupBox colorGroup;
        private System.Windows.Forms.FlowLayoutPanel colorLayout;
        private RadioButton colorSketch;
        private RadioButton colorRender;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.FlowLayoutPanel optionsLayout;
        private CheckBox hiddenLinesOption;
        private System.Windows.Forms.FlowLayoutPanel controlLayout;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox dirGroup;
        private System.Windows.Forms.FlowLayoutPanel dirLayout;
        private RadioButton withExt;
        private RadioButton withoutExt;
    }
}
