/*
 * Checks Resources against XML written into each test's temporary folder. InitForm finds the Form
 * element by the form's full type name and applies texts and bounds down the control tree.
 * GetString reads strings by ID or by enum value, and extension methods convert between
 * XmlDocument and XDocument. Changing the manager's language changes what InitForm and GetString
 * give back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.Resources.Tests
{
  /// <summary>
  /// GetString(object) keys an enum value by its full type name and value name, e.g.
  /// DRAVEVIO.Robotics.Paint.Resources.Tests.Shade.Dark.
  /// </summary>
  public enum Shade { Dark, Light }

  /// <summary>
  /// An empty subclass gives the form a full type name that the Form element can match.
  /// </summary>
  public class TestForm : Form
  {
  }

  public class ResourcesTests : TempFolderTest
  {
    private static T Named<T>(T control, string name) where T : Control
    {
      control.Name = name;
      return control;
    }

    [Fact]
    public void InitFormAppliesTextsAndBoundsAtEveryDepth()
    {
      // Elements with an ID match controls by Name. The two without one are expected to give first
      // and second their texts in child order, and b carries only the nested entry for c.
      Write(TestAssembly + ".en.xml", "", "<Form Name='DRAVEVIO.Robotics.Paint.Resources.Tests.TestForm' Text='Title'><Controls>" +
        "<Control ID='a' Text='A' Left='1' Top='2' Width='30' Height='40'>" +
        "<Control Text='first'/><Control Text='second' Left='5'/>" +
        "<Control ID='b'><Control ID='c' Text='C' Left='3' Top='4' Width='50' Height='60'/></Control>" +
        "</Control></Controls></Form>");
      TestForm form = new TestForm();
      Panel a = Named(new Panel(), "a"), b = Named(new Panel(), "b");
      Label first = new Label(), second = new Label();
      Button c = Named(new Button(), "c");
      // The child order first, second, b lines up with the order of the Control elements.
      a.Controls.AddRange(new Control[] { first, second, b });
      b.Controls.Add(c);
      form.Controls.Add(a);

      Resources resources = new TestManager(new FolderSource("A", m_strFolder, "en")).LoadResources(form);
      Assert.True(resources.InitForm(form));
      Assert.Equal(new[] { "Title", "A", "first", "second", "C" }, new[] { form.Text, a.Text, first.Text, second.Text, c.Text });
      Assert.Equal(new Rectangle(1, 2, 30, 40), a.Bounds);
      Assert.Equal(5, second.Left);
      Assert.Equal(new Rectangle(3, 4, 50, 60), c.Bounds);
    }

    [Fact]
    public void InitFormFailsForNoFormAndLeavesAFormWithoutEntryAsItWas()
    {
      Write(TestAssembly + ".en.xml", "", "<Form Name='Other' Text='Other'/>");
      Resources resources = new TestManager(new FolderSource("A", m_strFolder, "en")).LoadResources(TestAssembly);
      TestForm form = new TestForm();
      form.Text = "Kept";

      // Null is refused, while a form with no Form entry still counts as done and keeps its own
      // text.
      Assert.False(resources.InitForm(null));
      Assert.True(resources.InitForm(form));
      Assert.Equal("Kept", form.Text);
    }

    [Fact]
    public void GetStringFindsStringsAndEnumValues()
    {
      Write("App.en.xml", "<String ID='hello' Text='Hello'/><String ID='DRAVEVIO.Robotics.Paint.Resources.Tests.Shade.Dark' Text='Dark'/>");
      Resources resources = new TestManager(new FolderSource("A", m_strFolder, "en")).LoadResources("App");

      Assert.Equal("Hello", resources.GetString("hello"));
      Assert.Equal("Dark", resources.GetString(Shade.Dark));
    }

    [Fact]
    public void GetStringQuotesMissingIdsAndFindsIdsWithBothQuoteKinds()
    {
      // Once parsed, the ID is a'b"c, holding both quote characters.
      Write("App.en.xml", "<String ID='a&apos;b\"c' Text='quoted'/>");
      Resources resources = new TestManager(new FolderSource("A", m_strFolder, "en")).LoadResources("App");

      // Null and empty IDs give an empty string; unknown IDs, enum keys included, come back
      // wrapped in double quotes.
      Assert.Equal("", resources.GetString((string)null));
      Assert.Equal("", resources.GetString((object)null));
      Assert.Equal("", resources.GetString(""));
      Assert.Equal("\"missing\"", resources.GetString("missing"));
      Assert.Equal("\"DRAVEVIO.Robotics.Paint.Resources.Tests.Shade.Light\"", resources.GetString(Shade.Light));
      Assert.Equal("quoted", resources.GetString("a'b\"c"));
    }

    [Fact]
    public void DocumentsConvertBetweenXmlAndLinq()
    {
      XmlDocument document = new XmlDocument();
      document.LoadXml("<?xml version='1.0'?><Resources><String ID='s'/></Resources>");

      XDocument xDocument = document.ToXDocument();
      Assert.Equal("s", xDocument.Root.Element("String").Attribute("ID").Value);
      // Only the root elements are compared, so the XML declaration plays no part.
      Assert.Equal(document.DocumentElement.OuterXml, xDocument.ToXmlDocument().DocumentElement.OuterXml);
      Assert.Equal("<String ID=\"s\" />", xDocument.Root.Element("String").ToXmlElement().OuterXml);
    }

    [Fact]
    public void ChangingTheLanguageRelocalizesNestedControls()
    {
      // {0} is filled with the language ID per file, so each text shows which file it came from,
      // three levels deep.
      string strForm = "<Form Name='DRAVEVIO.Robotics.Paint.Resources.Tests.TestForm'><Controls><Control ID='b' Text='b-{0}'>" +
        "<Control ID='c' Text='c-{0}'><Control ID='d' Text='d-{0}'/></Control></Control></Controls></Form>";
      Write(TestAssembly + ".en.xml", "", string.Format(strForm, "en"));
      Write(TestAssembly + ".de.xml", "", string.Format(strForm, "de"));
      TestManager manager = new TestManager(new FolderSource("A", m_strFolder, "en", "de"));
      TestForm form = new TestForm();
      Panel b = Named(new Panel(), "b"), c = Named(new Panel(), "c");
      Label d = Named(new Label(), "d");
      b.Controls.Add(c);
      c.Controls.Add(d);
      form.Controls.Add(b);
      Resources resources = manager.LoadResources(form);
      resources.InitForm(form);

      // InitForm runs again after each switch, and d, the deepest control, must follow the
      // language both ways.
      manager.Language = manager.Languages[1];
      resources.InitForm(form);
      Assert.Equal("d-de", d.Text);
      manager.Language = manager.Languages[0];
      resources.InitForm(form);
      Assert.Equal("d-en", d.Text);
    }

    [Fact]
    public void LanguageChangedHandlersReadTheNewLanguagesStrings()
    {
      Write("App.en.xml", "<String ID='s' Text='English'/>");
      Write("App.de.xml", "<String ID='s' Text='Deutsch'/>");
      TestManager manager = new TestManager(new FolderSource("A", m_strFolder, "en", "de"));
      Resources resources = manager.LoadResources("App");
      List<string> seen = new List<string>();
      // The handler is added after LoadResources, so only events from here on are recorded.
      manager.LanguageChanged += (sender, language) => seen.Add(resources.GetString("s"));

      // Reading Deutsch inside the handler means the resources already hold the German file when
      // the event fires.
      manager.Language = manager.Languages[1];
      Assert.Equal(new[] { "Deutsch" }, seen);
    }
  }
}
