namespace BI.BusinessRules
{
	/// <summary>
	/// cubeSet 的摘要说明。
	/// </summary>
	public class CubeSet
	{
		/// <summary>
		/// Has no members; instances carry no state.
		/// </summary>
		public CubeSet()
		{
		}
	}
}
