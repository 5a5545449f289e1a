using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Paint.Resources.Tests
{
  /// <summary>
  /// A fresh manager for each test; the base constructor is protected.
  /// </summary>
  public class TestManager : ResourceManager
  {
    public TestManager(params ResourcesSource[] sources)
    {
      foreach(ResourcesSource source in sources)
        AddResourceSource(source);
    }
  }

  /// <summary>
  /// The file-services source with the given languages, each file "<assembly>.<id>.xml" in a folder.
  /// </summary>
  public class FolderSource : Sources.FileServices
  {
    private string m_strName;
    private string[] m_IDs;
    public int LanguageCalls;

    public FolderSource(string name, string folder, params string[] ids)
      : base(new IO.FileServices.FileServices(folder))
    {
      m_strName = name;
      m_IDs = ids;
    }

    public override IList<Language> GetLanguages()
    {
      LanguageCalls++;
      List<Language> lstLanguages = new List<Language>();
      foreach(string id in m_IDs)
        lstLanguages.Add(new Language(this, id, m_strName + ":" + id, "", ""));
      return lstLanguages;
    }
  }

  /// <summary>
  /// Gives each test its own temporary folder for the XML it writes.
  /// </summary>
  public abstract class TempFolderTest : IDisposable
  {
    // LoadResources(Type) and LoadResources(object) key this assembly's resources by this name.
    protected const string TestAssembly = "DRAVEVIO.Robotics.Paint.Resources.Tests";

    protected string m_strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    protected TempFolderTest()
    {
      Directory.CreateDirectory(m_strFolder);
    }

    public void Dispose()
    {
      Directory.Delete(m_strFolder, true);
    }

    protected string Write(string name, string strings, string forms = "")
    {
      string strFile = Path.Combine(m_strFolder, name);
      Directory.CreateDirectory(Path.GetDirectoryName(strFile));
      File.WriteAllText(strFile, "<Resources><Strings>" + strings + "</Strings><Forms>" + forms + "</Forms></Resources>");
      return strFile;
    }
  }
}
