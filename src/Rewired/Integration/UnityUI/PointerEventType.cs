namespace Rewired.Integration.UnityUI
{
	/// <summary>
	/// The type of input currently causing the pointer action.
	/// </summary>
	public enum PointerEventType
	{
		/// <summary>
		/// Mouse is the first member, so it is the default value.
		/// </summary>
		Mouse,
		Touch
	}
}
