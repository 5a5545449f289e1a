/*
 * Describes one selectable language: an ID, a display name, an optional font family name and an
 * icon, plus the source it came from. Two languages are equal when their IDs match, and the hash
 * follows the ID. A language asks its own source for an assembly's resource stream, so each
 * language reads from the source that listed it.
 */
using System;
using System.IO;

namespace DRAVEVIO.Robotics.Paint.Resources
{
	public class Language
	{
		private string m_ID;
		public string ID {
			get {
				return m_ID;
			}
		}
		
		private string m_Text;
		public string Text {
			get {
				return m_Text;
			}
		}

		private string m_Font;
		public string Font {
			get {
				return m_Font;
			}
		}
		
		private string m_Icon;
		public string Icon {
			get {
				return m_Icon;
			}
		}

	  private ResourcesSource m_Source;
	  private ResourcesSource ResourcesSource {
	    get {
	      return m_Source;
	    }
	  }
	  
    public override string ToString()
    {
      return this.Text;
    }
      
    /// <summary>
    /// Any object that is not a Language is unequal. For a Language, only the IDs are compared, so
    /// two sources each offering "en" produce equal Language objects even when text, font or source
    /// differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is Language))
        return false;
        
      return this.ID.Equals((obj as Language).ID);
    }
    
    public override int GetHashCode()
    {
      return ID.GetHashCode();
    }
          
		public Language(ResourcesSource source, string id,string text,string font,string icon)
		{
		  m_Source = source;
		  m_ID = id;
		  m_Text = text;
		  m_Font = font;
			m_Icon = icon;
		}
		
		/// <summary>
		/// Passes this language along so the source can build the stream name from its ID.
		/// </summary>
		internal Stream GetResourceStream(string assembly)
		{
			return ResourcesSource.GetResourceStream(assembly, this);
		}
	}
}
