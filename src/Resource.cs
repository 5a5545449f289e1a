/*
 * Holds two small containers: one pairs a consuming assembly name with its loaded Resources, and
 * the other pairs any cached object with the path it came from.
 */
namespace DRAVEVIO.Robotics.Paint.Resources
{
	internal class ResourceEntry
	{
		protected string m_strConsumingAssembly;

		public string ConsumingAssembly
		{
			get
			{
				return this.m_strConsumingAssembly;
			}
		}

		protected Resources m_Resources;
		public Resources Resources
		{
			get
			{
				return this.m_Resources;
			}
		}

		/// <summary>
		/// Building the Resources object loads its XML right away for the manager's current
		/// language.
		/// </summary>
		internal ResourceEntry(ResourceManager resourceManager, string strAssembly)
		{
			m_strConsumingAssembly = strAssembly;
			m_Resources = new Resources(resourceManager,strAssembly);
		}
	};

	class Resource<T>
	{
		private T m_Target;
		public T Target {
			get {
				return m_Target;
			}
		}
		
		private string m_Path;
		public string Path {
			get {
				return m_Path;
			}
		}
		
		public Resource(T target, string path)
		{
			m_Target = target;
			m_Path = path;
		}
	}
}
