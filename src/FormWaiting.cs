/*
 * Shows a small wait window with a loading image and a label whose text, set at construction or
 * later through ChangeContent, sets the window width.
 */
using System.Windows.Forms;

namespace ZENRATEC.AgentManager
{
    public class FormWaiting : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label_Adding;
        private PictureBox pictureBox_loading;

        public FormWaiting(string message = null)
        {
            InitializeComponent();

            // Without a message, the label keeps its designer text.
            if (message != null)
            {
                this.ChangeContent(message);
            }
        }

        public void ChangeContent(string newContent)
        {
            if (newContent != null)
            {
                this.label_Adding.Text = newContent;
                // The label is auto-sized, so the window width is its width plus 50 pixels for the
                // image and margins; for example, a 100-pixel label gives a 150-pixel window.
                this.Width = 50 + label_Adding.Width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWaiting));
            label_Adding = new System.Windows.Forms.Label();
            pictureBox_loading = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_loading)).BeginInit();
            SuspendLayout();

            label_Adding.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label_Adding.AutoSize = true;
            label_Adding.ForeColor = System.Drawing.SystemColors.ControlText;
            label_Adding.Location = new System.Drawing.Point(34, 9);
            label_Adding.Name = "label_Adding";
            label_Adding.Size = new System.Drawing.Size(29, 13);
            label_Adding.TabIndex = 2;
            label_Adding.Text = "label";
            label_Adding.UseWaitCursor = true;

            pictureBox_loading.BackColor = System.Drawing.SystemColors.Control;
            pictureBox_loading.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_loading.Image")));
            pictureBox_loading.Location = new System.Drawing.Point(12, 7);
            pictureBox_loading.Name = "pictureBox_loading";
            pictureBox_loading.Size = new System.Drawing.Size(16, 16);
            pictureBox_loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox_loading.TabIndex = 5;
            pictureBox_loading.TabStop = false;
            pictureBox_loading.UseWaitCursor = true;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(77, 32);
            ControlBox = false;
            Controls.Add(pictureBox_loading);
            Controls.Add(label_Adding);
            ForeColor = System.Drawing.SystemColors.ControlText;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Name = "FormWaiting";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            TransparencyKey = System.Drawing.Color.Silver;
            UseWaitCursor = true;

            ((System.ComponentModel.ISupportInitialize)(pictureBox_loading)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
