namespace NotesOnTop
{
    partial class FrmKategorien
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmKategorien));
            this.lstKategorien = new System.Windows.Forms.ListBox();
            this.btnNeu = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnUmbenennen = new System.Windows.Forms.Button();
            this.btnLoeschen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstKategorien
            // 
            this.lstKategorien.FormattingEnabled = true;
            this.lstKategorien.Location = new System.Drawing.Point(7, 7);
            this.lstKategorien.Name = "lstKategorien";
            this.lstKategorien.Size = new System.Drawing.Size(145, 121);
            this.lstKategorien.TabIndex = 0;
            this.lstKategorien.SelectedIndexChanged += new System.EventHandler(this.lstKategorien_SelectedIndexChanged);
            // 
            // btnNeu
            // 
            this.btnNeu.Location = new System.Drawing.Point(158, 36);
            this.btnNeu.Name = "btnNeu";
            this.btnNeu.Size = new System.Drawing.Size(90, 23);
            this.btnNeu.TabIndex = 1;
            this.btnNeu.Text = "New";
            this.btnNeu.UseVisualStyleBackColor = true;
            this.btnNeu.Click += new System.EventHandler(this.btnNeu_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(158, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnUmbenennen
            // 
            this.btnUmbenennen.Location = new System.Drawing.Point(158, 65);
            this.btnUmbenennen.Name = "btnUmbenennen";
            this.btnUmbenennen.Size = new System.Drawing.Size(90, 23);
            this.btnUmbenennen.TabIndex = 3;
            this.btnUmbenennen.Text = "Rename";
            this.btnUmbenennen.UseVisualStyleBackColor = true;
            this.btnUmbenennen.Click += new System.EventHandler(this.btnUmbenennen_Click);
            // 
            // btnLoeschen
            // 
            this.btnLoeschen.Location = new System.Drawing.Point(158, 94);
            this.btnLoeschen.Name = "btnLoeschen";
            this.btnLoeschen.Size = new System.Drawing.Size(90, 23);
            this.btnLoeschen.TabIndex = 4;
            this.btnLoeschen.Text = "Delete";
            this.btnLoeschen.UseVisualStyleBackColor = true;
            this.btnLoeschen.Click += new System.EventHandler(this.btnLoeschen_Click);
            // 
            // FrmKategorien
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(257, 137);
            this.Controls.Add(this.btnLoeschen);
            this.Controls.Add(this.btnUmbenennen);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnNeu);
            this.Controls.Add(this.lstKategorien);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmKategorien";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Notes On Top";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmKategorien_FormClosing);
            this.Load += new System.EventHandler(this.FrmKategorien_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstKategorien;
        private System.Windows.Forms.Button btnNeu;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnUmbenennen;
        private System.Windows.Forms.Button btnLoeschen;
    }
}
