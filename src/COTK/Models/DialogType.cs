/*
 * Five dialog layouts, numbered implicitly from 0 to 4.
 */
namespace COTK.Models
{
	public enum DialogType
	{
		CHARACTER_LEFT_CONTENT_BOTTOM, 
		CHARACTER_LEFT_CONTENT_TOP, 
		CHARACTER_RIGHT_CONTENT_BOTTOM,
		CHARACTER_RIGHT_CONTENT_TOP,
		HEAD_LEFT_CONTENT_TOP

	}
}
