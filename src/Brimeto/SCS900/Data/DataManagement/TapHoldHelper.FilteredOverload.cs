/*
 * Adds a tap-and-hold overload that takes separate point and line filter callbacks and forwards
 * every argument, plus a fixed trailing false, to the fuller onTapAndHold overload.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class TapHoldHelper
    {
        public static void onTapAndHold(Notelib.NLLocation locTap, Notelib.NLLocation currentUserLocation, IGCMapFrame mapFrame, IGCUIFactory uiFactory, Func<int, object, Notelib.NLLocation, bool> processor, Func<int, object, bool> enableTapHoldOperation, Func<List<Framework.Data.IGCShapeObject>, bool> filterPointsFromTapAndHold, Func<List<Framework.Data.IGCShapeObject>, bool> filterLinesFromTapAndHold)
        {
            // The trailing false is the only added argument, so callers of this overload can never
            // set that flag themselves.
            onTapAndHold(locTap, currentUserLocation, mapFrame, uiFactory, processor, enableTapHoldOperation, filterPointsFromTapAndHold, filterLinesFromTapAndHold, false);
        }
    }
}
