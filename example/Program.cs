/*
 * Starts a Windows Forms app whose texts come from XML files in a Languages folder beside the
 * executable. Main registers that folder with the shared resource manager first, because the
 * form's constructor loads and applies its resources right away. The control tree is then printed
 * with its texts to the console before the message loop runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Paint.Resources;

namespace Example
{
  public class MainForm : Form
  {
    public MainForm()
    {
      GroupBox boxOptions = new GroupBox();
      boxOptions.Name = "boxOptions";
      CheckBox checkSave = new CheckBox();
      checkSave.Name = "checkSave";
      boxOptions.Controls.Add(checkSave);
      Label labelGreeting = new Label();
      labelGreeting.Name = "labelGreeting";
      this.Controls.Add(boxOptions);
      this.Controls.Add(labelGreeting);

      // Texts and layout come from Languages\Example.en.xml, the greeting from its strings.
      Resources resources = ResourceManager.Instance.LoadResources(this);
      resources.InitForm(this);
      labelGreeting.Text = resources.GetString("Greeting");
    }
  }

  static class Program
  {
    [STAThread]
    static void Main()
    {
      string strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
      ResourceManager.Instance.AddResourceSource(new DRAVEVIO.Robotics.Paint.Resources.Sources.FileServices(
        new DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices(strFolder)));

      // Built only after the source is added, since the constructor loads its resources straight
      // away.
      MainForm form = new MainForm();
      PrintTexts(form);
      Application.Run(form);
    }

    private static void PrintTexts(Control control)
    {
      // The form itself has no Name set here, so it prints as MainForm.
      Console.WriteLine((control.Name.Length > 0 ? control.Name : control.GetType().Name) + ": " + control.Text);
      foreach(Control child in control.Controls) {
        PrintTexts(child);
      }
    }
  }
}
