/*
 * Lists the drawing styles a navigator can choose between.
 */
namespace Vector.BufferNavigator
{
	public enum NavigatorStyle
	{
		Plain,
		Gradient,
		PlainThumbNavigation
	}
}
