/// <summary>
/// A process-wide static click tally; ClickedOnBtn adds one.
/// </summary>
public class ClickCounter {

    public static int clicks = 0;

    public static void ClickedOnBtn()
    {
        clicks++;
    }
}
