// Stand-in for the phone's native share sheet: prints the chooser title and the text shared.
using UnityEngine;

public static class ShareSheet
{
    public static void Show(string text, string chooserTitle)
    {
        Engine.Print("share (" + chooserTitle + "): " + text);
    }
}
