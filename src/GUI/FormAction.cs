using System.Windows.Forms;

namespace ZENRATEC.AgentManager.GUI
{
    /// <summary>
    /// The Pre/Post Action dialog of a NAS row. The program holds nothing of it but its title.
    /// </summary>
    public class FormAction : Form
    {
        public FormAction()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 161);
            this.Name = "FormAction";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pre/Post Action";
            this.ResumeLayout(false);
        }
    }
}
