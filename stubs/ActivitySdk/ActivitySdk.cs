// Stand-in for the activity SDK: records each panel it is asked to show.
using System.Collections.Generic;

namespace ActivitySdk
{
    public static class ActivityPanel
    {
        public static readonly List<int> Shown = new List<int>();

        public static void Show(int uiPos) { Shown.Add(uiPos); }
    }
}
