/*
 * Hosts one editor control chosen at run time, filling an inner panel, and replaces it when the
 * type changes. Setting DataType maps a type name to a UCType. The CType setter then rebuilds the
 * editor through setControl, but only when the value differs. Return pressed in the editor is
 * raised again as this control's own KeyDown, and entering the control passes focus on to the
 * editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Components
{
    public class UAutoControlNL : UserControl
    {
        public enum UCType { None, Text, Combo, Bool, Price, Matter };
        /// <summary>
        /// Starts at None, so no editor exists and MainControl stays null until CType or DataType
        /// selects a type that has one.
        /// </summary>
        UCType ct = UCType.None;
        string dataType = "";

        public Control MainControl;
        private Panel panel1;
        public bool HideLabel = false;
        private System.ComponentModel.IContainer components = null;

        public UAutoControlNL()
        {
            InitializeComponent();
        }
        
        
        public UCType CType
        {
            get { return ct; }
            // Assigning the same type again does nothing, so the current editor and the value it
            // holds survive.
            set { if (ct != value) { ct = value; setControl(ct); } }
        }


        public string DataType
        {
            get { return dataType; }
            set
            {
                dataType = value;
                // Float and Int both get a plain TextBox. A name not listed here stores dataType
                // but leaves CType and the editor as they are. Example: "Int" after "Text" keeps
                // the existing TextBox, since CType does not change.
                switch (value)
                {
                    case "Bool":
                        this.CType = UCType.Bool;
                        break;
                    case "Text":
                        this.CType = UCType.Text;
                        break;
                    case "Combo":
                        this.CType = UCType.Combo;
                        break;
                    case "Float":
                        this.CType = UCType.Text;
                        break;
                    case "Int":
                        this.CType = UCType.Text;
                        break;
                    case "Price":
                        this.CType = UCType.Price;
                        break;
                    case "Matter":
                        this.CType = UCType.Matter;
                        break;
                }
            }
        }


        /// <summary>
        /// Each call for a type with an editor creates a new one and clears panel1 before adding it,
        /// so the previous editor is disposed and any value it held is gone. None and Matter keep
        /// the current editor, if any.
        /// </summary>
        void setControl(UCType ct)
        {
            switch (ct)
            {
                case UCType.Text:
                    MainControl = new TextBox();
                    break;
                case UCType.Combo:
                    MainControl = new obneniaComboBoxPro();
                    break;
                case UCType.Bool:
                    MainControl = new CheckBox();
                    (MainControl as CheckBox).UseVisualStyleBackColor = true;
                    (MainControl as CheckBox).RightToLeft = System.Windows.Forms.RightToLeft.No;
                    break;
                case UCType.Price:
                    MainControl = new CalvezaPrice();
                    break;
                default:
                    return;
            }
                MainControl.KeyDown += new KeyEventHandler(MainControl_KeyDown);
                MainControl.Name = "MainControl";
                MainControl.Dock = DockStyle.Fill;
           
            MainControl.TabIndex = 0;
            // this.CType already holds the new type here, because the CType setter stores it
            // before calling this method.
            if (this.CType != UCType.Bool)
            {
                MainControl.Dock = DockStyle.Fill;
                MainControl.Location = new Point(0, 0);
            }
            else
                (MainControl as CheckBox).Location = new Point(160, 0);

            // The old editor is disposed before Clear, because Clear only detaches it from the
            // panel.
            if (panel1.Controls.Count > 0)
                panel1.Controls[0].Dispose();
            panel1.Controls.Clear();
            panel1.Controls.Add(MainControl);
        }

        void MainControl_KeyDown(object sender, KeyEventArgs e)
        {

            // Only Return is passed on, so handlers on this control see Enter from the editor but
            // no other keys.
            if (e.KeyCode == Keys.Return)
                this.OnKeyDown(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // MainControl is null until a type with an editor has been set.
            if (MainControl != null)
                MainControl.Focus();
        }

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(72, 18);
            this.panel1.TabIndex = 1;
            // 
            // UAutoControlNL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.Name = "UAutoControlNL";
            this.Size = new System.Drawing.Size(72, 18);
            this.ResumeLayout(false);

        }
    }
}
