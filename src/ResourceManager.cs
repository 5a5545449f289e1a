/*
 * Loads translated UI text and layout from XML, one document for each consuming assembly, in the
 * currently selected language. ResourceManager is a process-wide instance that gathers languages
 * from registered ResourcesSource objects, keeps one Resources object for each assembly name, and
 * on a language change reloads every one of them before raising LanguageChanged. Each Resources
 * object looks for its XML first in the language's own source, then in the first source ever
 * registered, then in a file named assembly.ID.xml in the Resources folder. Forms and controls are
 * then filled in from that document by matching type names and control names, and strings are
 * looked up by ID.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using DRAVEVIO.Robotics.Paint.Logging;
using Microsoft.Win32;

namespace DRAVEVIO.Robotics.Paint.Resources
{
  public class ResourceManager
  {
    /// <summary>
    /// Load or returns an already loaded bitmap.
    /// Use this method when loading icons for menus/meny bars etc that
    /// are used in multi language environments to avoid loading a
    /// bitmap for each language.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public Bitmap LoadBitmap(string path)
    {
      try {
        // The cache is keyed on the exact path string, so "a.bmp" and "A.BMP" are loaded and
        // cached separately. The Bitmap returned is the same object for every caller that passes
        // the same path.
        lock (m_lstBitmaps) {
          foreach (Resource<Bitmap> i in m_lstBitmaps) {
            if(i.Path.Equals(path)) {
              return i.Target;
            }
          }
          
          // Bitmap not allready loaded
          Bitmap bitmap = new Bitmap(path);
          Resource<Bitmap> res = new Resource<Bitmap>(bitmap, path);
          m_lstBitmaps.Add(res);
          return bitmap;
        }
      } catch(Exception ex) {
        // A load failure, such as a missing file, is logged and null is returned; nothing is
        // cached, so the next call with that path tries to load it again.
        Log.Exception(ex);
      }
      
      return null;
    }
    
    private List<Resource<Bitmap>> m_lstBitmaps;
    
    internal ResourcesSource FallbackResources {
      get {
        return m_FallbackResources;
      }
    }
    
    private ResourcesSource m_FallbackResources;
    /// <summary>
    /// The first source ever passed in becomes the fallback and keeps that role even after it is
    /// removed.
    /// </summary>
    public void AddResourceSource(ResourcesSource iResourceSource)
    {
      if(m_FallbackResources == null) {
        m_FallbackResources = iResourceSource;
      }
      
      lock(m_lstResourceSources) {
        // Adding the same source twice is a no-op; the language list is not rebuilt.
        if(m_lstResourceSources.Contains(iResourceSource))
          return;
        else
          m_lstResourceSources.Add(iResourceSource);
      }
      
      List<Language> lstNewLanguages = new List<Language>();
      // Get the new languages
      lock(m_lstResourceSources) {
        IList<Language> lstResSourLang;
        foreach(ResourcesSource i in m_lstResourceSources) {
          lstResSourLang = i.GetLanguages();
          if(lstResSourLang != null) {
            lstNewLanguages.AddRange(lstResSourLang);
          }
        }
      }
      
      lock(m_lstLanguages) {
        foreach(Language i in lstNewLanguages) {
          // Contains uses Language.Equals, which compares IDs, so when two sources both offer
          // "en", only the one registered first is kept and later resource streams for English
          // come from that source.
          if(!m_lstLanguages.Contains(i)) {
            m_lstLanguages.Add(i);
          }
        }
      }
    }
    
    /// <summary>
    /// Only the source list changes here: languages already gathered from this source stay in
    /// Languages and the fallback is untouched.
    /// </summary>
    public void RemoveResourceSource(ResourcesSource iResourceSource)
    {
      lock(m_lstResourceSources) {
        if(!m_lstResourceSources.Contains(iResourceSource))
          return;
        else
          m_lstResourceSources.Remove(iResourceSource);
      }
    }

    /// <summary>
    /// Raised after all resource documents have been reloaded, with the newly selected language.
    /// </summary>
    public event Handler<ResourceManager, Language> LanguageChanged;

    private List<ResourcesSource> m_lstResourceSources;
		private Font m_Font;
		public Font Font {
			get {
				return m_Font;
			}
		}
		
		private Font m_DefaultFont;
		public Font DefaultFont {
		  get {
		    return m_DefaultFont;
		  }
		}

    /// <summary>
    /// One entry for each consuming assembly name; the LoadResources overloads search it linearly
    /// before adding.
    /// </summary>
    internal List<ResourceEntry> m_lstResourceEntries;
    
	  public Language Language {
    	get {
	    	// With no language chosen yet, the first gathered language is selected on first read,
	    	// resources are reloaded and LanguageChanged is raised; this path does not rebuild
	    	// Font. With no languages at all, null is returned.
	    	if(m_Language == null && m_lstLanguages.Count > 0) {
	    		m_Language = m_lstLanguages[0];
	    		this.ReloadResources();
		    	if(LanguageChanged != null) {
		      	LanguageChanged(this, m_Language);
		      }
	    	}
	    	
			  return m_Language;
	    }
              
	    set {
      	// Language does not overload ==, so this is a reference check: assigning a different
      	// Language object with the same ID still reloads everything.
      	if(m_Language == value) {
          return;
        }
        
        m_Language = value;
        // The font is reset and rebuilt on every platform but Windows CE, so Font holds the
        // language's font or a fresh control's font after any language change.
        m_Font = null;
        try {
          if(Environment.OSVersion.Platform != PlatformID.WinCE) {
            if(m_Language != null) {
              if(m_Language.Font.Length > 0) {
                float nFontSize = 10;
                InstalledFontCollection ifc= new InstalledFontCollection();		
                foreach(FontFamily ff in ifc.Families) {
                  // The loop does not stop at a match, so if several installed families share the
                  // name ignoring case, the last one wins, always at size 10.
                  if(ff.Name.Equals(m_Language.Font, StringComparison.OrdinalIgnoreCase)) {
                    m_Font = new Font(ff, nFontSize, FontStyle.Regular);
                  }
                }
              }

              if(m_Font == null) {
                // With no matching installed family, the font comes from a newly created control.
                Control temp = new Control();
                m_Font = temp.Font;
              }
            }
          }
        } catch(Exception ex) {
          Log.Exception(ex);
        }
        
        // Every Resources document is reloaded before listeners hear of the change, so handlers
        // can call GetString and InitForm and get the new language.
        this.ReloadResources();
      	if(LanguageChanged != null) {
        	LanguageChanged(this, m_Language);
       	}
			}
		}
    
    private List<Language> m_lstLanguages;
    
    protected Language m_Language;
    
    internal static ResourceManager m_ResourceManager;
    /// <summary>
    /// Created on the first read and returned on every later read.
    /// </summary>
    public static ResourceManager Instance {
      get {
        if(m_ResourceManager == null) {
          m_ResourceManager = new ResourceManager();
        }
        
        return m_ResourceManager;
      }
    }
    protected ResourceManager()
    {
      m_FallbackResources = null;
      m_lstLanguages = new List<Language>();
      m_lstResourceSources = new List<ResourcesSource>();
      m_lstBitmaps = new List<Resource<Bitmap>>();
      m_Language = null;
      m_lstResourceEntries = new List<ResourceEntry>();
      // InitControl compares control fonts to DefaultFont's name and to Font's size; both start as
      // Tahoma 10, so that check matches Tahoma 10 controls until a language change replaces Font.
      m_DefaultFont = new Font("Tahoma", 10, FontStyle.Regular);
      m_Font = new Font("Tahoma", 10, FontStyle.Regular);
    }

    public void ReloadResources()
    {
      // Each entry reloads for the current language; an exception from one entry is logged and the
      // rest still reload.
      foreach(ResourceEntry re in m_lstResourceEntries) {
        try
        {
          re.Resources.LoadResources();
        }
        catch(Exception ex)
        {
          Log.Exception(ex);
        }
      }
    }

    /// <summary>
    /// Loads resources (if not already loaded) from a specified file.
    /// </summary>
    /// <param name="filename"></param>
    /// <returns>Resource file object or Null in case of error</returns>
    public Resources LoadResources(string filename)
    {
      Resources rsNew;
      
      try
      {
        if(m_lstResourceEntries == null)
          return null;

        if(filename == null)
          return null;

        // The filename is used as the assembly key as given, so this overload shares entries with
        // the other two: "Foo.Paint" here returns the same Resources as a type from Foo.Paint.dll.
        foreach(ResourceEntry re in m_lstResourceEntries)
        {
          if(re.ConsumingAssembly == filename)
            return re.Resources;
        }

        // Constructing the entry loads its XML immediately; if that throws, the catch below logs
        // and null is returned with the entry already added.
        ResourceEntry reNew = new ResourceEntry(this, filename);
        m_lstResourceEntries.Add(reNew);
        rsNew = reNew.Resources;
      }
      catch
      {
        Log.Msg(Log.Severity.Error, "DRAVEVIO.Robotics.Paint.Resources.ResourceManager::LoadResources(" + filename + ") could not load resources.");
        return null;
      }

      return rsNew;
    }

    /// <summary>
    /// Loads resources (if not already loaded) for an assembly.
    /// </summary>
    /// <param name="type">Type to use for a assembly lookup</param>
    /// <returns>Resource file object or Null in case of error</returns>
    public Resources LoadResources(Type type)
    {
      Resources rsNew;
      string strAssembly;
      
      try
      {
        if(m_lstResourceEntries == null)
          return null;

        if(type == null)
          return null;
        
        strAssembly = type.Assembly.ManifestModule.Name;
        // The file extension is cut off at the last dot, e.g. "Foo.Paint.dll" becomes "Foo.Paint".
        // A module name with no dot makes LastIndexOf return -1, so Substring throws and the catch
        // returns null.
        strAssembly = strAssembly.Substring(0,strAssembly.LastIndexOf('.'));
        
        foreach(ResourceEntry re in m_lstResourceEntries)
        {
          if(re.ConsumingAssembly == strAssembly)
            return re.Resources;
        }

        ResourceEntry reNew = new ResourceEntry(this, strAssembly);
        m_lstResourceEntries.Add(reNew);
        rsNew = reNew.Resources;
      }
      catch
      {
        Log.Msg(Log.Severity.Error, "DRAVEVIO.Robotics.Paint.Resources.ResourceManager::LoadResources(type=" + type.ToString() + ") could not load resources.");
        return null;
      }

      return rsNew;
    }

    /// <summary>
    /// Loads resources (if not already loaded) for an assembly.
    /// </summary>
    /// <param name="consumerObject">Object to use for a assembly lookup</param>
    /// <returns>Resource file object or Null in case of error</returns>
    public Resources LoadResources(object consumerObject)
    {
      Resources rsNew;
      string strAssembly;
      
      try
      {
        if(m_lstResourceEntries == null)
          return null;

        if(consumerObject == null)
          return null;

        // Same key derivation as the Type overload, using the object's runtime type.
        strAssembly = consumerObject.GetType().Assembly.ManifestModule.Name;
        strAssembly = strAssembly.Substring(0,strAssembly.LastIndexOf('.'));

        foreach(ResourceEntry re in m_lstResourceEntries)
        {
          if(re.ConsumingAssembly == strAssembly)
            return re.Resources;
        }

        ResourceEntry reNew = new ResourceEntry(this, strAssembly);
        m_lstResourceEntries.Add(reNew);
        rsNew = reNew.Resources;
      }
      catch
      {
        Log.Msg(Log.Severity.Error, "DRAVEVIO.Robotics.Paint.Resources.ResourceManager::LoadResources(consumerObject=" + consumerObject.ToString() + ") could not load resources.");
        return null;
      }

      return rsNew;
    }
    
    public IList<Language> Languages
	  {
		  get
		  {
        // A read-only view over the live list, so languages added later appear in it.
        return m_lstLanguages.AsReadOnly();
		  }
	  }
    
    public string GetResourceFolder()
		{					
      string strResourceFolder = Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;

	    // The executing module's directory plus "\Resources\", e.g. a module at X:\App\Paint.dll
	    // gives X:\App\Resources\.
	    strResourceFolder = Path.GetDirectoryName(strResourceFolder) + "\\Resources\\";

	    return strResourceFolder;
		}
  };

  public delegate void ResourcesLoaded();

  /// <summary>
  /// Holds the XML resources for one assembly in the manager's current language and applies them to
  /// forms, controls and string lookups.
  /// </summary>
  public class Resources
  {
    protected ResourceManager m_ResourceManager;
    protected string m_strAssembly;
    protected string m_strFile;
    
    /// <summary>
    /// Created once and reloaded in place, so callers holding Xml see each new language; when
    /// nothing can be found, it keeps whatever it last held.
    /// </summary>
    protected XmlDocument m_xmlResources;

    public Language Language {
      get {
        return m_ResourceManager.Language;
      }
    }

    public event ResourcesLoaded OnLoaded;

    public XmlDocument Xml
    {
      get
      {
        return m_xmlResources;
      }
    }

    internal Resources(ResourceManager resourceManager, string strAssembly)
    {
      m_xmlResources = new XmlDocument();
      m_ResourceManager = resourceManager;
      m_strAssembly = strAssembly;
      
      // Resources start loaded for whatever language is current when they are first requested.
      LoadResources();
    }
        
    internal bool LoadResources()
    {
      if(m_ResourceManager == null)
        return false;
      
      // Reading Language may itself pick the first language and trigger a reload of all existing
      // entries.
      Language objLanguage = this.Language;
      // Returns false without loading when no language exists yet.
      if(objLanguage == null)
      	return false;
      
      // The language's own source is tried first; a parse error there is logged, and the method
      // still raises OnLoaded and returns true.
      using(Stream str = objLanguage.GetResourceStream(m_strAssembly)) {      
        if(str != null) {
          try
          {
            m_xmlResources.Load(str);
          }
          catch(Exception ex)
          {
            Log.Exception(ex);
          }
          str.Close();
        } else {
          Log.Msg(Log.Severity.Info, this.GetType().ToString() +
            "::LoadResources(): Language file for '" + m_strAssembly + "' doesn't exsist");
        
          // Second choice is the fallback source; this load is not wrapped in a try, so a parse
          // error here goes to the caller, where ReloadResources and ResourceManager.LoadResources
          // catch it.
          using(Stream str2 = m_ResourceManager.FallbackResources.GetResourceStream(m_strAssembly, objLanguage)) {
            if(str2 != null) {
              m_xmlResources.Load(str2);
            } else {
              Log.Msg(Log.Severity.Info, this.GetType().ToString() +
                "::LoadResources(): Language file for '" + m_strAssembly + 
                "' doesn't exsist in default source");
              
              // Last choice is a file on disk, e.g. assembly "Foo.Paint" with language "en" gives
              // <Resources folder>Foo.Paint.en.xml.
              m_strFile = m_ResourceManager.GetResourceFolder() + m_strAssembly + "." + m_ResourceManager.Language.ID + ".xml";
              
              if(!File.Exists(m_strFile))
              {
                Log.Msg(Log.Severity.Info, "File not found: " + m_strFile);
                // Treated as success, but OnLoaded is not raised and the document keeps its
                // earlier content.
                return true; // No resource file to load
              }
              
              try
              {
                m_xmlResources.Load(m_strFile);
              }
              catch(Exception ex)
              {
                Log.Exception(ex);
                return false; // Error reading resource file
              }
            }
          }
        }
      }
      
      // Listeners are told only after a document was actually read.
      if(OnLoaded != null) {
        OnLoaded();
      }
      
      return true; // Loaded resource file OK
    }

    private static string XPathLiteral(string value)
    {
      if(value.IndexOf('\'') < 0)
        return "'" + value + "'";
      if(value.IndexOf('"') < 0)
        return "\"" + value + "\"";
      // Builds a quoted XPath literal for any text. A value with both quote kinds, such as it's
      // "x", becomes concat('it',"'",'s "x"').
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }

    /// <summary>
    /// Applies a control element's child entries to the control's children and recurses into each
    /// child with a match, so the XML nesting mirrors the control tree.
    /// </summary>
    private void InitControl(Control control, XmlElement xmlElementControl)
    {
      if(control == null)
        return;

      if(xmlElementControl == null)
        return;

      XmlElement xmlElementSubControl;
      // Counts only unnamed children, starting at 1 as XPath positions do, while Control[i] counts
      // every Control child element, named or not.
      int i = 1;
      foreach(Control obj in control.Controls)
      {
        if(obj.Name != null && obj.Name.Length > 0)
        {
          try
          {
            // Named children are found by their Name in the ID attribute; children without an
            // entry are left as they are and not recursed into.
            xmlElementSubControl = (XmlElement)xmlElementControl.SelectSingleNode("Control[@ID=" + XPathLiteral(obj.Name) + "]");
            if(xmlElementSubControl != null)
            {
              if(xmlElementSubControl.HasAttribute("Text"))
                obj.Text = xmlElementSubControl.Attributes["Text"].Value;
              if(xmlElementSubControl.HasAttribute("Left"))
                obj.Left = Int32.Parse(xmlElementSubControl.Attributes["Left"].Value);
              if(xmlElementSubControl.HasAttribute("Top"))
                obj.Top = Int32.Parse(xmlElementSubControl.Attributes["Top"].Value);
              if(xmlElementSubControl.HasAttribute("Width"))
                obj.Width = Int32.Parse(xmlElementSubControl.Attributes["Width"].Value);
              if(xmlElementSubControl.HasAttribute("Height"))
                obj.Height = Int32.Parse(xmlElementSubControl.Attributes["Height"].Value);
              
              // Only a child still using the default font's name at the manager Font's size is
              // switched; e.g. Tahoma 10 with Font at size 10 becomes Font, while Tahoma 12 is
              // kept.
              if(obj.Font.Name.Equals(m_ResourceManager.DefaultFont.Name, StringComparison.OrdinalIgnoreCase) &&
                obj.Font.Size == m_ResourceManager.Font.Size) {
                obj.Font = m_ResourceManager.Font;
              }
              
              this.InitControl(obj, xmlElementSubControl);
            }
          }
          catch(NotSupportedException)
          {
            // Just ignore if some control does not support this
          }
          catch(Exception ex)
          {
            Log.Exception(ex);
          }
        }
        else
        {
          try
          {
            // Unnamed children are matched by position: the second unnamed child reads the second
            // Control element.
            xmlElementSubControl = (XmlElement)xmlElementControl.SelectSingleNode("Control[" + i.ToString() + "]");
            if(xmlElementSubControl != null)
            {
              if(xmlElementSubControl.HasAttribute("Text"))
                obj.Text = xmlElementSubControl.Attributes["Text"].Value;
              if(xmlElementSubControl.HasAttribute("Left"))
                obj.Left = Int32.Parse(xmlElementSubControl.Attributes["Left"].Value);
              if(xmlElementSubControl.HasAttribute("Top"))
                obj.Top = Int32.Parse(xmlElementSubControl.Attributes["Top"].Value);
              if(xmlElementSubControl.HasAttribute("Width"))
                obj.Width = Int32.Parse(xmlElementSubControl.Attributes["Width"].Value);
              if(xmlElementSubControl.HasAttribute("Height"))
                obj.Height = Int32.Parse(xmlElementSubControl.Attributes["Height"].Value);
              this.InitControl(obj, xmlElementSubControl);
            }
          }
          catch(Exception ex)
          {
            Log.Exception(ex);
          }
          i++;
        }
      }
    }
    
    public bool InitForm(Control form)
    {
      if(form == null)
        return false;
      
      if(this.m_xmlResources == null)
        return false;

      XmlElement xmlElementForm;
      Font fontForm = null;
      try
      {
        // The form entry is matched on the full type name, e.g. a form of type Namespace.MainForm
        // needs Name="Namespace.MainForm".
        xmlElementForm = (XmlElement)this.m_xmlResources.SelectSingleNode("/Resources/Forms/Form[@Name=" + XPathLiteral(form.GetType().ToString()) + "]");
        if(xmlElementForm == null)
          return true; // Form is not defined in xml file

        #region Set form properties
        try
        {
          // A failure setting the title is ignored and the controls are still processed.
          if(xmlElementForm.Attributes["Text"] != null)
            form.Text = xmlElementForm.Attributes["Text"].Value;
        }
        catch { }
        #endregion

        // If the current language is null, this throws, and the outer catch logs it and returns
        // false.
        if(this.Language.Font.Length > 0) {
          InstalledFontCollection ifc= new InstalledFontCollection();
          
          // As in the Language setter, the last case-insensitive match wins, at size 10.
          foreach(FontFamily ff in ifc.Families) {
            if(ff.Name.Equals(this.Language.Font, StringComparison.OrdinalIgnoreCase)) {
              fontForm = new Font(ff, 10, FontStyle.Regular);
            }
          }
        }
        
        XmlElement xmlElementControl;
        try
        {
          #region Loop form controls
          // Only named top-level controls are matched, under Controls/Control; unnamed top-level
          // controls get no text or layout here.
          foreach (Control obj in form.Controls)
          {
            try
            {
              if(obj.Name != null && obj.Name.Length > 0)
              {
                try
                {
                  xmlElementControl = (XmlElement)xmlElementForm.SelectSingleNode("Controls/Control[@ID=" + XPathLiteral(obj.Name) + "]");
                  if(xmlElementControl != null)
                  {
                    if(xmlElementControl.HasAttribute("Text"))
                      obj.Text = xmlElementControl.Attributes["Text"].Value;
                    if(xmlElementControl.HasAttribute("Left"))
                      obj.Left = Int32.Parse(xmlElementControl.Attributes["Left"].Value);
                    if(xmlElementControl.HasAttribute("Top"))
                      obj.Top = Int32.Parse(xmlElementControl.Attributes["Top"].Value);
                    if(xmlElementControl.HasAttribute("Width"))
                      obj.Width = Int32.Parse(xmlElementControl.Attributes["Width"].Value);
                    if(xmlElementControl.HasAttribute("Height"))
                      obj.Height = Int32.Parse(xmlElementControl.Attributes["Height"].Value);
                    this.InitControl(obj, xmlElementControl);
                  }
                }
                catch(Exception ex)
                {
                  Log.Exception(ex);
                }
              }
            }
            catch(Exception ex)
            {
              Log.Exception(ex);
            }
          }
          #endregion
          
          // Without a matching installed family, Tahoma 10 is used.
          if(fontForm == null) {
            fontForm = new Font("Tahoma", 10, FontStyle.Regular);
          }
          
          // This runs after the text and layout pass and sets every control in the tree to the
          // same font, replacing any font InitControl chose; exceptions here are swallowed and
          // InitForm still returns true.
          foreach(Control obj in form.Controls) {
            SetControlFont(obj, fontForm);
          }
        }
        catch { }
      }
      catch(Exception ex)
      {
        Log.Exception(ex);
        return false; // Error reading resource file
      }

      return true;
    }

		private void SetControlFont(Control ctrl, Font font) {
			// Applies the font to the control and then to all its descendants, depth first.
			ctrl.Font = font;
			
			foreach (Control obj in ctrl.Controls) {
				SetControlFont(obj, font);
			}
		}

    private string ReturnMissingId(string id)
    {
      // An empty id gives an empty result; any other id comes back wrapped in double quotes, e.g.
      // Save becomes "Save", so missing entries show up in the UI.
      if(id == "") {
        return "";
      } else {
        return "\"" + id + "\"";
      }
    }

    public string GetString(string id)
    {
      // A null id is logged as an error and yields an empty string.
      if(id == null) {
        Log.Msg(Log.Severity.Error, "GetString(string id='null')");
        return "";
      } else {
	      try
	      {
	        XmlNode n = this.m_xmlResources.SelectSingleNode("/Resources/Strings/String[@ID=" + XPathLiteral(id) + "]");
	     
	        if(n != null) {
	          XmlAttribute a = n.Attributes["Text"];
	          
	          if(a != null) {
	            return a.Value;
	          }  
	        }
	        
	        // Both a missing String element and one without a Text attribute give the quoted id.
	        return this.ReturnMissingId(id);
	      }
	      catch(Exception ex)
	      {
	        Log.Exception(ex);
	        
	        return this.ReturnMissingId(id);
	      }
      }
    }
    
    public string GetString(object id)
    {
      if(id == null) {
        return "";
      }

      try
      {
        // The key is the runtime type's full name plus the value's text, e.g. an enum value Save
        // of type X.Commands looks up "X.Commands.Save".
        string path = "/Resources/Strings/String[@ID=" + XPathLiteral(id.GetType().ToString()+ "." + id.ToString()) + "]";
        XmlNode node = m_xmlResources.SelectSingleNode(path);
        if (node == null) 
        {
          Log.Msg(Log.Severity.Info,"GetString(object id='" + id.GetType().ToString() + "." + id.ToString() + "'): No entry found");
          
          // A missing entry is logged at Info level and returns the quoted key.
          return "\"" + id.GetType().ToString() + "." + id.ToString() + "\"";
        }
        // An entry without a Text attribute throws here, and the catch below returns the bare id
        // text without quotes.
        return node.Attributes["Text"].Value;
      }
      catch(Exception ex)
      {
        Log.Exception(ex);
        return id.ToString();
      }
    }
  }
}
