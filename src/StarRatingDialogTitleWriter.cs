/*
 * Sets the Title shown by a star rating dialog.
 */
using PritaTia.Views;

internal static class StarRatingDialogTitleWriter
{
	public static void SetTitle(StarRatingDialog dialog, string value)
	{
		dialog.Title = value;
	}
}
