using System.IO;

namespace DRAVEVIO.Robotics.Paint.IO.FileServices
{
  /// <summary>
  /// Serves the files of one folder by name.
  /// </summary>
  public class FileServices
  {
    private string m_strFolder;

    public FileServices(string folder)
    {
      m_strFolder = folder;
    }

    /// <summary>
    /// Opens the named file for reading; null when there is no such file.
    /// </summary>
    public Stream Get(string name)
    {
      string strFile = Path.Combine(m_strFolder, name);
      if(!File.Exists(strFile))
        return null;

      return File.OpenRead(strFile);
    }
  }
}
