/*
 * Serves one language, English ("en", no font), and reads each assembly's resources through the
 * given file service under the name assembly.ID.xml, e.g. "Foo.Paint.en.xml".
 */
using System.Collections.Generic;
using System.IO;

using DRAVEVIO.Robotics.Paint.IO.FileServices;

namespace DRAVEVIO.Robotics.Paint.Resources.Sources
{
  public class FileServices : ResourcesSource
  {
    private DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices m_FileServices;
    public FileServices(DRAVEVIO.Robotics.Paint.IO.FileServices.FileServices fileServices)
    {
		  m_FileServices = fileServices;
    }
    
    
    public override IList<Language> GetLanguages()
    {
      List<Language> lstLanguages = new List<Language>();
        
      // Each call builds a new Language object, equal by ID to earlier ones but a different
      // reference.
      lstLanguages.Add(new Language(this, "en", "English", "", "English.gif"));
      
      return lstLanguages.AsReadOnly();
    }
    
    public override Stream GetResourceStream(string assembly, Language language)
    {
      return m_FileServices.Get(assembly + "." + language.ID + ".xml");
    }
  }
}
