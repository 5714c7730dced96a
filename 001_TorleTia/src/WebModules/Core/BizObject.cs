namespace TorleTia.WebModules.Business
{
	/// <summary>
	/// The base class of every business object of the modules.
	/// </summary>
	public class BizObject
	{
		public BizObject()
		{
		}
	}
}
