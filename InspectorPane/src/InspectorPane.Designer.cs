namespace InspectorPane
{
    partial class InspectorPane
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectorPane));
            this.imlContacts = new System.Windows.Forms.ImageList(this.components);
            this.imlContent = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
            this.treeContacts = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanelBottom = new System.Windows.Forms.TableLayoutPanel();
            this.treeContent = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelTop.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imlContacts
            // 
            this.imlContacts.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlContacts.ImageStream")));
            this.imlContacts.TransparentColor = System.Drawing.Color.Lime;
            this.imlContacts.Images.SetKeyName(0, "41.bmp");
            this.imlContacts.Images.SetKeyName(1, "31.bmp");
            this.imlContacts.Images.SetKeyName(2, "32.bmp");
            this.imlContacts.Images.SetKeyName(3, "33.bmp");
            this.imlContacts.Images.SetKeyName(4, "34.bmp");
            this.imlContacts.Images.SetKeyName(5, "35.bmp");
            this.imlContacts.Images.SetKeyName(6, "36.bmp");
            this.imlContacts.Images.SetKeyName(7, "37.bmp");
            this.imlContacts.Images.SetKeyName(8, "38.bmp");
            this.imlContacts.Images.SetKeyName(9, "39.bmp");
            this.imlContacts.Images.SetKeyName(10, "40.bmp");
            this.imlContacts.Images.SetKeyName(11, "lead.gif");
            this.imlContacts.Images.SetKeyName(12, "ContactsByCategoryIcon.gif");
            this.imlContacts.Images.SetKeyName(13, "ico_allcontacts.gif");
            this.imlContacts.Images.SetKeyName(14, "ico_mailinglists.gif");
            this.imlContacts.Images.SetKeyName(15, "19.bmp");
            this.imlContacts.Images.SetKeyName(16, "20.bmp");
            this.imlContacts.Images.SetKeyName(17, "21.bmp");
            this.imlContacts.Images.SetKeyName(18, "22.bmp");
            this.imlContacts.Images.SetKeyName(19, "23.bmp");
            this.imlContacts.Images.SetKeyName(20, "24.bmp");
            this.imlContacts.Images.SetKeyName(21, "25.bmp");
            this.imlContacts.Images.SetKeyName(22, "26.bmp");
            this.imlContacts.Images.SetKeyName(23, "27.bmp");
            this.imlContacts.Images.SetKeyName(24, "28.bmp");
            this.imlContacts.Images.SetKeyName(25, "29.bmp");
            this.imlContacts.Images.SetKeyName(26, "30.bmp");
            this.imlContacts.Images.SetKeyName(27, "new_mailinglist.gif");
            this.imlContacts.Images.SetKeyName(28, "new_contact.gif");
            this.imlContacts.Images.SetKeyName(29, "recent.gif");
            // 
            // imlContent
            // 
            this.imlContent.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlContent.ImageStream")));
            this.imlContent.TransparentColor = System.Drawing.Color.Transparent;
            this.imlContent.Images.SetKeyName(0, "15.bmp");
            this.imlContent.Images.SetKeyName(1, "1.bmp");
            this.imlContent.Images.SetKeyName(2, "2.bmp");
            this.imlContent.Images.SetKeyName(3, "3.bmp");
            this.imlContent.Images.SetKeyName(4, "4.bmp");
            this.imlContent.Images.SetKeyName(5, "5.bmp");
            this.imlContent.Images.SetKeyName(6, "6.bmp");
            this.imlContent.Images.SetKeyName(7, "7.bmp");
            this.imlContent.Images.SetKeyName(8, "attach.gif");
            this.imlContent.Images.SetKeyName(9, "9.bmp");
            this.imlContent.Images.SetKeyName(10, "10.bmp");
            this.imlContent.Images.SetKeyName(11, "11.bmp");
            this.imlContent.Images.SetKeyName(12, "12.bmp");
            this.imlContent.Images.SetKeyName(13, "13.bmp");
            this.imlContent.Images.SetKeyName(14, "14.bmp");
            this.imlContent.Images.SetKeyName(15, "new_template.gif");
            this.imlContent.Images.SetKeyName(16, "new_paragraph.gif");
            this.imlContent.Images.SetKeyName(17, "new_link.gif");
            this.imlContent.Images.SetKeyName(18, "new_attach.gif");
            this.imlContent.Images.SetKeyName(19, "new_image.gif");
            this.imlContent.Images.SetKeyName(20, "ico_word.gif");
            this.imlContent.Images.SetKeyName(21, "ico_excel.gif");
            this.imlContent.Images.SetKeyName(22, "ico_pdf.gif");
            this.imlContent.Images.SetKeyName(23, "ico_flash.gif");
            this.imlContent.Images.SetKeyName(24, "ico_powerpoint.gif");
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanelTop);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelBottom);
            this.splitContainer1.Size = new System.Drawing.Size(244, 575);
            this.splitContainer1.SplitterDistance = 287;
            this.splitContainer1.TabIndex = 3;
            // 
            // tableLayoutPanelTop
            // 
            this.tableLayoutPanelTop.ColumnCount = 1;
            this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTop.Controls.Add(this.treeContacts, 0, 1);
            this.tableLayoutPanelTop.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelTop.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
            this.tableLayoutPanelTop.RowCount = 2;
            this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTop.Size = new System.Drawing.Size(242, 285);
            this.tableLayoutPanelTop.TabIndex = 2;
            // 
            // treeContacts
            // 
            this.treeContacts.BackColor = System.Drawing.Color.White;
            this.treeContacts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeContacts.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeContacts.HotTracking = true;
            this.treeContacts.ImageIndex = 0;
            this.treeContacts.ImageList = this.imlContacts;
            this.treeContacts.ItemHeight = 18;
            this.treeContacts.LabelEdit = true;
            this.treeContacts.Location = new System.Drawing.Point(0, 20);
            this.treeContacts.Margin = new System.Windows.Forms.Padding(0);
            this.treeContacts.Name = "treeContacts";
            this.treeContacts.SelectedImageIndex = 0;
            this.treeContacts.Size = new System.Drawing.Size(242, 265);
            this.treeContacts.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(242, 20);
            this.panel2.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(3);
            this.label2.Size = new System.Drawing.Size(34, 19);
            this.label2.TabIndex = 4;
            this.label2.Text = "Lists";
            // 
            // tableLayoutPanelBottom
            // 
            this.tableLayoutPanelBottom.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanelBottom.ColumnCount = 1;
            this.tableLayoutPanelBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBottom.Controls.Add(this.treeContent, 0, 1);
            this.tableLayoutPanelBottom.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBottom.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelBottom.Name = "tableLayoutPanelBottom";
            this.tableLayoutPanelBottom.RowCount = 2;
            this.tableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelBottom.Size = new System.Drawing.Size(242, 282);
            this.tableLayoutPanelBottom.TabIndex = 4;
            // 
            // treeContent
            // 
            this.treeContent.AllowDrop = true;
            this.treeContent.BackColor = System.Drawing.Color.White;
            this.treeContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeContent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeContent.HotTracking = true;
            this.treeContent.ImageIndex = 0;
            this.treeContent.ImageList = this.imlContent;
            this.treeContent.ItemHeight = 18;
            this.treeContent.LabelEdit = true;
            this.treeContent.Location = new System.Drawing.Point(0, 20);
            this.treeContent.Margin = new System.Windows.Forms.Padding(0);
            this.treeContent.Name = "treeContent";
            this.treeContent.SelectedImageIndex = 0;
            this.treeContent.Size = new System.Drawing.Size(242, 262);
            this.treeContent.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 20);
            this.panel1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(3);
            this.label1.Size = new System.Drawing.Size(88, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "Content Library";
            // 
            // InspectorPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "InspectorPane";
            this.Size = new System.Drawing.Size(244, 575);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelTop.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imlContacts;
        private System.Windows.Forms.ImageList imlContent;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottom;
        private System.Windows.Forms.TreeView treeContent;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTop;
        private System.Windows.Forms.TreeView treeContacts;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
    }
}
