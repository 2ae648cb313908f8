// Stand-in for UniPasteBoard (the system clipboard plugin): the clipboard text is kept in memory.
public static class UniPasteBoard
{
	public static string clipBoardString;

	public static void SetClipBoardString(string text) { clipBoardString = text; }
}
