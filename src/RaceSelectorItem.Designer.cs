namespace Umashi
{
    partial class RaceSelectorItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonSelect = new System.Windows.Forms.Button();
            this.labelRaceClass = new System.Windows.Forms.Label();
            this.labelRaceName = new System.Windows.Forms.Label();
            this.labelTrackType = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.buttonShowResult = new System.Windows.Forms.Button();
            this.labelWinner = new System.Windows.Forms.Label();
            this.labelTosu = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonSelect
            // 
            this.buttonSelect.Location = new System.Drawing.Point(0, 0);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(46, 46);
            this.buttonSelect.TabIndex = 0;
            this.buttonSelect.Text = "##R";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // labelRaceClass
            // 
            this.labelRaceClass.Location = new System.Drawing.Point(49, 19);
            this.labelRaceClass.Margin = new System.Windows.Forms.Padding(0);
            this.labelRaceClass.Name = "labelRaceClass";
            this.labelRaceClass.Size = new System.Drawing.Size(93, 12);
            this.labelRaceClass.TabIndex = 1;
            this.labelRaceClass.Text = "オープン";
            this.labelRaceClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRaceName
            // 
            this.labelRaceName.Location = new System.Drawing.Point(49, 4);
            this.labelRaceName.Margin = new System.Windows.Forms.Padding(0);
            this.labelRaceName.Name = "labelRaceName";
            this.labelRaceName.Size = new System.Drawing.Size(172, 12);
            this.labelRaceName.TabIndex = 2;
            this.labelRaceName.Text = "日本ダービー";
            this.labelRaceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTrackType
            // 
            this.labelTrackType.Location = new System.Drawing.Point(142, 20);
            this.labelTrackType.Margin = new System.Windows.Forms.Padding(0);
            this.labelTrackType.Name = "labelTrackType";
            this.labelTrackType.Size = new System.Drawing.Size(47, 11);
            this.labelTrackType.TabIndex = 3;
            this.labelTrackType.Text = "芝2400";
            this.labelTrackType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(264, 20);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(31, 12);
            this.labelTime.TabIndex = 4;
            this.labelTime.Text = "00:00";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonShowResult
            // 
            this.buttonShowResult.Location = new System.Drawing.Point(249, 1);
            this.buttonShowResult.Name = "buttonShowResult";
            this.buttonShowResult.Size = new System.Drawing.Size(46, 44);
            this.buttonShowResult.TabIndex = 5;
            this.buttonShowResult.Text = "結果";
            this.buttonShowResult.UseVisualStyleBackColor = true;
            this.buttonShowResult.Visible = false;
            this.buttonShowResult.Click += new System.EventHandler(this.buttonShowResult_Click);
            // 
            // labelWinner
            // 
            this.labelWinner.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelWinner.ForeColor = System.Drawing.Color.Firebrick;
            this.labelWinner.Location = new System.Drawing.Point(49, 34);
            this.labelWinner.Margin = new System.Windows.Forms.Padding(0);
            this.labelWinner.Name = "labelWinner";
            this.labelWinner.Size = new System.Drawing.Size(172, 12);
            this.labelWinner.TabIndex = 6;
            this.labelWinner.Text = "1枠1番 キズナ";
            this.labelWinner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTosu
            // 
            this.labelTosu.Location = new System.Drawing.Point(189, 20);
            this.labelTosu.Margin = new System.Windows.Forms.Padding(0);
            this.labelTosu.Name = "labelTosu";
            this.labelTosu.Size = new System.Drawing.Size(37, 11);
            this.labelTosu.TabIndex = 7;
            this.labelTosu.Text = "18頭";
            this.labelTosu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RaceSelectorItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonShowResult);
            this.Controls.Add(this.labelTosu);
            this.Controls.Add(this.labelWinner);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.labelTrackType);
            this.Controls.Add(this.labelRaceName);
            this.Controls.Add(this.labelRaceClass);
            this.Controls.Add(this.buttonSelect);
            this.Name = "RaceSelectorItem";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(300, 46);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Button buttonSelect;
        public System.Windows.Forms.Label labelRaceClass;
        public System.Windows.Forms.Label labelRaceName;
        public System.Windows.Forms.Label labelTrackType;
        public System.Windows.Forms.Label labelTime;
        public System.Windows.Forms.Button buttonShowResult;
        public System.Windows.Forms.Label labelWinner;
        public System.Windows.Forms.Label labelTosu;
    }
}
