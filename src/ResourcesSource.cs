/*
 * Contract for anything offering languages and per-assembly resource streams by language.
 */
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Paint.Resources
{
  public abstract class ResourcesSource
  {
    public abstract IList<Language> GetLanguages();
    
    public abstract Stream GetResourceStream(string assembly, Language language);
  }
}
