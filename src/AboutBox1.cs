/*
 * Help > About...: the program's title, version, copyright and description, read from the
 * assembly's attributes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Velravan.Wallpapers
{
    public partial class AboutBox1 : Form
    {
        public AboutBox1()
        {
            // InitializeComponent must come first: it creates the labels that the lines below fill
            // in.
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))).Title;

            this.Text = "About " + title;
            this.titleLabel.Text = title;
            this.versionLabel.Text = "Version " + assembly.GetName().Version;
            this.copyrightLabel.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;
            this.descriptionLabel.Text = ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute))).Description;
        }
    }
}
