/*
 * Holds, as fields, the controls of a Windows Forms dialog. A data group has a label, a target
 * path text box, a select button and a folder browser. A lod group has three check boxes, a color
 * group has two radio buttons, and an options group has a hidden-lines check box. A further panel
 * holds the cancel and OK buttons, and each group is laid out by its own panel.
 */
namespace Rentadex.BelriTia.Revit
{
    using System.Windows.Forms;

    public partial class SessionConvertDialog : Form
    {
        private System.Windows.Forms.FlowLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox dataGroup;
        private System.Windows.Forms.TableLayoutPanel dataLayout;
        private System.Windows.Forms.Label targetLabel;
        private System.Windows.Forms.TextBox targetPath;
        private System.Windows.Forms.Button targetSelect;
        private System.Windows.Forms.FolderBrowserDialog folderSelect;
        private System.Windows.Forms.GroupBox lodGroup;
        private System.Windows.Forms.FlowLayoutPanel lodLayout;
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
    }
}
