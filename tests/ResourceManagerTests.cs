/*
 * Tests the resource manager through a fresh TestManager per test, with folder sources over the
 * test's temporary folder. The tests cover how sources and languages are merged, when
 * LanguageChanged fires, how Resources are shared per name and reloaded, where files are looked
 * up, bitmap caching and the file-services source.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.Resources.Tests
{
  public class ResourceManagerTests : TempFolderTest
  {
    [Fact]
    public void SourcesAreKeptOnceAndTheirLanguagesMergedPerId()
    {
      FolderSource a = new FolderSource("A", m_strFolder, "en");
      FolderSource b = new FolderSource("B", m_strFolder, "en", "de");
      FolderSource c = new FolderSource("C", m_strFolder, "fr");
      TestManager manager = new TestManager(a, a, b);
      // Each add asks every listed source once: A twice (its own add, then B's), B once.
      Assert.Equal(2, a.LanguageCalls);

      // After A is removed, adding C asks B and C but not A, so A stays at 2 and B reaches 2. The
      // list keeps A's text for en, B's en adds no second entry, and entries follow first
      // appearance.
      manager.RemoveResourceSource(a);
      manager.AddResourceSource(c);
      Assert.Equal(2, a.LanguageCalls);
      Assert.Equal(2, b.LanguageCalls);
      Assert.Equal(new[] { "A:en", "B:de", "C:fr" }, manager.Languages.Select(l => l.Text));
    }

    [Fact]
    public void FirstReadPicksTheFirstLanguageAndSettingItRaisesLanguageChanged()
    {
      TestManager manager = new TestManager(new FolderSource("A", m_strFolder, "en", "de"));
      List<string> changes = new List<string>();
      manager.LanguageChanged += (sender, language) => changes.Add(language.ID);

      // The first read picks en and raises LanguageChanged. The second read raises nothing, and
      // setting de twice raises the event once, which gives exactly en, de.
      Assert.Equal("en", manager.Language.ID);
      Assert.Equal("en", manager.Language.ID);
      manager.Language = manager.Languages[1];
      manager.Language = manager.Languages[1];
      Assert.Equal(new[] { "en", "de" }, changes);
    }

    [Fact]
    public void LoadResourcesKeepsOneEntryPerNameAndReloadsThemAll()
    {
      Write("App.en.xml", "<String ID='s' Text='one'/>");
      Write(TestAssembly + ".en.xml", "<String ID='s' Text='own'/>");
      TestManager manager = new TestManager(new FolderSource("A", m_strFolder, "en"));

      Resources app = manager.LoadResources("App");
      Assert.Same(app, manager.LoadResources("App"));
      Assert.Equal("one", app.Xml.SelectSingleNode("/Resources/Strings/String/@Text").Value);
      // The type, an instance of it and the assembly name must all return the one entry loaded
      // here.
      Resources own = manager.LoadResources(typeof(ResourceManagerTests));
      Assert.Same(own, manager.LoadResources(this));
      Assert.Same(own, manager.LoadResources(TestAssembly));
      Assert.Equal("own", own.GetString("s"));

      int loaded = 0;
      app.OnLoaded += () => loaded++;
      own.OnLoaded += () => loaded++;
      // Rewriting the file and reloading updates app in place, and each loaded entry fires
      // OnLoaded once, so 1 + 1 = 2.
      Write("App.en.xml", "<String ID='s' Text='two'/>");
      manager.ReloadResources();
      Assert.Equal("two", app.GetString("s"));
      Assert.Equal(2, loaded);
      Assert.Null(manager.LoadResources((string)null));
    }

    [Fact]
    public void LookupTriesTheOwnSourceThenTheFallbackThenTheResourceFolder()
    {
      // Own is in both folders, Fallback only in A, and de only in B. So Own must come from B,
      // Fallback from A, and the third name only from the resource folder.
      Write("A/Own.de.xml", "<String ID='s' Text='fallback'/>");
      Write("B/Own.de.xml", "<String ID='s' Text='own'/>");
      Write("A/Fallback.de.xml", "<String ID='s' Text='fallback'/>");
      TestManager manager = new TestManager(new FolderSource("A", Path.Combine(m_strFolder, "A"), "en"),
        new FolderSource("B", Path.Combine(m_strFolder, "B"), "de"));
      manager.Language = manager.Languages[1];

      // The temp folder's unique name keeps this file apart from others in the shared resource
      // folder; it is appended to GetResourceFolder() with no separator added.
      string strName = Path.GetFileName(m_strFolder);
      string strFile = manager.GetResourceFolder() + strName + ".de.xml";
      Directory.CreateDirectory(manager.GetResourceFolder());
      // Path.Combine returns an absolute second path unchanged, so Write puts the file in the
      // resource folder.
      Write(strFile, "<String ID='s' Text='folder'/>");
      try {
        Assert.Equal("own", manager.LoadResources("Own").GetString("s"));
        Assert.Equal("fallback", manager.LoadResources("Fallback").GetString("s"));
        Assert.Equal("folder", manager.LoadResources(strName).GetString("s"));
      } finally {
        // The file lies outside the temp folder that Dispose removes, so it is deleted here.
        File.Delete(strFile);
      }
    }

    [Fact]
    public void LoadBitmapReturnsTheSameBitmapForAPathAndNullForAMissingFile()
    {
      string strFile = Path.Combine(m_strFolder, "icon.png");
      using(Bitmap bitmap = new Bitmap(2, 2))
        bitmap.Save(strFile);
      TestManager manager = new TestManager();

      // Two loads of one path must return the same Bitmap object.
      Assert.Same(manager.LoadBitmap(strFile), manager.LoadBitmap(strFile));
      Assert.Null(manager.LoadBitmap(Path.Combine(m_strFolder, "missing.png")));
    }

    [Fact]
    public void FileServicesSourceOffersEnglishAndOpensItsFileThroughTheFileService()
    {
      Write("App.en.xml", "<String ID='s' Text='file'/>");
      Sources.FileServices source = new Sources.FileServices(new IO.FileServices.FileServices(m_strFolder));
      TestManager manager = new TestManager(source);

      Assert.Equal("en", manager.Languages.Single().ID);
      Assert.Equal("file", manager.LoadResources("App").GetString("s"));
      // A file the folder lacks gives a null stream, as FileServices.Get does for a missing file.
      Assert.Null(source.GetResourceStream("Missing", manager.Language));
    }
  }
}
