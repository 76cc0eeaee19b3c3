namespace Umashi
{
    partial class PaidOut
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
            this.label1WakuNo = new System.Windows.Forms.Label();
            this.label1HorseName = new System.Windows.Forms.Label();
            this.label1JockyName = new System.Windows.Forms.Label();
            this.labelPaid1Group = new System.Windows.Forms.Label();
            this.labelPaid2Group = new System.Windows.Forms.Label();
            this.labelPaid1No = new System.Windows.Forms.Label();
            this.labelPaid1Money = new System.Windows.Forms.Label();
            this.labelPaid2Money = new System.Windows.Forms.Label();
            this.labelPaid2No = new System.Windows.Forms.Label();
            this.label1Order = new System.Windows.Forms.Label();
            this.label1Time = new System.Windows.Forms.Label();
            this.label1UmaNo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1WakuNo
            // 
            this.label1WakuNo.BackColor = System.Drawing.Color.Gray;
            this.label1WakuNo.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1WakuNo.ForeColor = System.Drawing.Color.White;
            this.label1WakuNo.Location = new System.Drawing.Point(52, 35);
            this.label1WakuNo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1WakuNo.Name = "label1WakuNo";
            this.label1WakuNo.Size = new System.Drawing.Size(57, 23);
            this.label1WakuNo.TabIndex = 0;
            this.label1WakuNo.Text = "00";
            this.label1WakuNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1WakuNo.Visible = false;
            // 
            // label1HorseName
            // 
            this.label1HorseName.BackColor = System.Drawing.Color.Gray;
            this.label1HorseName.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1HorseName.ForeColor = System.Drawing.Color.White;
            this.label1HorseName.Location = new System.Drawing.Point(172, 35);
            this.label1HorseName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1HorseName.Name = "label1HorseName";
            this.label1HorseName.Size = new System.Drawing.Size(231, 23);
            this.label1HorseName.TabIndex = 1;
            this.label1HorseName.Text = "アアアアアアアアア";
            this.label1HorseName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1HorseName.Visible = false;
            // 
            // label1JockyName
            // 
            this.label1JockyName.BackColor = System.Drawing.Color.Gray;
            this.label1JockyName.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1JockyName.ForeColor = System.Drawing.Color.White;
            this.label1JockyName.Location = new System.Drawing.Point(406, 35);
            this.label1JockyName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1JockyName.Name = "label1JockyName";
            this.label1JockyName.Size = new System.Drawing.Size(133, 23);
            this.label1JockyName.TabIndex = 2;
            this.label1JockyName.Text = "江田照男";
            this.label1JockyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1JockyName.Visible = false;
            // 
            // labelPaid1Group
            // 
            this.labelPaid1Group.BackColor = System.Drawing.Color.LemonChiffon;
            this.labelPaid1Group.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid1Group.Location = new System.Drawing.Point(12, 195);
            this.labelPaid1Group.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid1Group.Name = "labelPaid1Group";
            this.labelPaid1Group.Size = new System.Drawing.Size(73, 21);
            this.labelPaid1Group.TabIndex = 9;
            this.labelPaid1Group.Text = "単勝";
            this.labelPaid1Group.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPaid1Group.Visible = false;
            // 
            // labelPaid2Group
            // 
            this.labelPaid2Group.BackColor = System.Drawing.Color.LemonChiffon;
            this.labelPaid2Group.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid2Group.Location = new System.Drawing.Point(357, 195);
            this.labelPaid2Group.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid2Group.Name = "labelPaid2Group";
            this.labelPaid2Group.Size = new System.Drawing.Size(76, 21);
            this.labelPaid2Group.TabIndex = 16;
            this.labelPaid2Group.Text = "複勝";
            this.labelPaid2Group.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPaid2Group.Visible = false;
            // 
            // labelPaid1No
            // 
            this.labelPaid1No.BackColor = System.Drawing.Color.White;
            this.labelPaid1No.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid1No.Location = new System.Drawing.Point(85, 195);
            this.labelPaid1No.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid1No.Name = "labelPaid1No";
            this.labelPaid1No.Size = new System.Drawing.Size(105, 21);
            this.labelPaid1No.TabIndex = 23;
            this.labelPaid1No.Text = "00-00-00";
            this.labelPaid1No.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPaid1No.Visible = false;
            // 
            // labelPaid1Money
            // 
            this.labelPaid1Money.BackColor = System.Drawing.Color.LightCyan;
            this.labelPaid1Money.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid1Money.Location = new System.Drawing.Point(190, 195);
            this.labelPaid1Money.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid1Money.Name = "labelPaid1Money";
            this.labelPaid1Money.Size = new System.Drawing.Size(154, 21);
            this.labelPaid1Money.TabIndex = 24;
            this.labelPaid1Money.Text = "0,000,000,000";
            this.labelPaid1Money.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelPaid1Money.Visible = false;
            // 
            // labelPaid2Money
            // 
            this.labelPaid2Money.BackColor = System.Drawing.Color.LightCyan;
            this.labelPaid2Money.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid2Money.Location = new System.Drawing.Point(509, 195);
            this.labelPaid2Money.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid2Money.Name = "labelPaid2Money";
            this.labelPaid2Money.Size = new System.Drawing.Size(112, 21);
            this.labelPaid2Money.TabIndex = 42;
            this.labelPaid2Money.Text = "0,000,000";
            this.labelPaid2Money.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelPaid2Money.Visible = false;
            // 
            // labelPaid2No
            // 
            this.labelPaid2No.BackColor = System.Drawing.Color.White;
            this.labelPaid2No.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPaid2No.Location = new System.Drawing.Point(433, 195);
            this.labelPaid2No.Margin = new System.Windows.Forms.Padding(0);
            this.labelPaid2No.Name = "labelPaid2No";
            this.labelPaid2No.Size = new System.Drawing.Size(76, 21);
            this.labelPaid2No.TabIndex = 41;
            this.labelPaid2No.Text = "00-00";
            this.labelPaid2No.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPaid2No.Visible = false;
            // 
            // label1Order
            // 
            this.label1Order.BackColor = System.Drawing.Color.Gray;
            this.label1Order.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1Order.ForeColor = System.Drawing.Color.White;
            this.label1Order.Location = new System.Drawing.Point(12, 35);
            this.label1Order.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1Order.Name = "label1Order";
            this.label1Order.Size = new System.Drawing.Size(37, 23);
            this.label1Order.TabIndex = 43;
            this.label1Order.Text = "00";
            this.label1Order.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1Order.Visible = false;
            // 
            // label1Time
            // 
            this.label1Time.BackColor = System.Drawing.Color.Gray;
            this.label1Time.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1Time.ForeColor = System.Drawing.Color.White;
            this.label1Time.Location = new System.Drawing.Point(542, 35);
            this.label1Time.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1Time.Name = "label1Time";
            this.label1Time.Size = new System.Drawing.Size(79, 23);
            this.label1Time.TabIndex = 44;
            this.label1Time.Text = "0.00.0";
            this.label1Time.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label1Time.Visible = false;
            // 
            // label1UmaNo
            // 
            this.label1UmaNo.BackColor = System.Drawing.Color.Gray;
            this.label1UmaNo.Font = new System.Drawing.Font("ＭＳ ゴシック", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1UmaNo.ForeColor = System.Drawing.Color.White;
            this.label1UmaNo.Location = new System.Drawing.Point(112, 35);
            this.label1UmaNo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1UmaNo.Name = "label1UmaNo";
            this.label1UmaNo.Size = new System.Drawing.Size(57, 23);
            this.label1UmaNo.TabIndex = 45;
            this.label1UmaNo.Text = "00";
            this.label1UmaNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1UmaNo.Visible = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.DimGray;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(112, 9);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 23);
            this.label1.TabIndex = 51;
            this.label1.Text = "馬番";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.DimGray;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(542, 9);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 23);
            this.label2.TabIndex = 50;
            this.label2.Text = "着差";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.DimGray;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 23);
            this.label3.TabIndex = 49;
            this.label3.Text = "着";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.DimGray;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(406, 9);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(133, 23);
            this.label4.TabIndex = 48;
            this.label4.Text = "騎手";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.DimGray;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(172, 9);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(231, 23);
            this.label5.TabIndex = 47;
            this.label5.Text = "馬名";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.DimGray;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(52, 9);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 23);
            this.label6.TabIndex = 46;
            this.label6.Text = "枠番";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PaidOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(632, 409);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1UmaNo);
            this.Controls.Add(this.label1Time);
            this.Controls.Add(this.label1Order);
            this.Controls.Add(this.labelPaid2Money);
            this.Controls.Add(this.labelPaid2No);
            this.Controls.Add(this.labelPaid1Money);
            this.Controls.Add(this.labelPaid1No);
            this.Controls.Add(this.labelPaid2Group);
            this.Controls.Add(this.labelPaid1Group);
            this.Controls.Add(this.label1JockyName);
            this.Controls.Add(this.label1HorseName);
            this.Controls.Add(this.label1WakuNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaidOut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "払戻情報";
            this.Load += new System.EventHandler(this.PaidOut_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1WakuNo;
        private System.Windows.Forms.Label label1HorseName;
        private System.Windows.Forms.Label label1JockyName;
        private System.Windows.Forms.Label labelPaid1Group;
        private System.Windows.Forms.Label labelPaid2Group;
        private System.Windows.Forms.Label labelPaid1No;
        private System.Windows.Forms.Label labelPaid1Money;
        private System.Windows.Forms.Label labelPaid2Money;
        private System.Windows.Forms.Label labelPaid2No;
        private System.Windows.Forms.Label label1Order;
        private System.Windows.Forms.Label label1Time;
        private System.Windows.Forms.Label label1UmaNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;


    }
}
