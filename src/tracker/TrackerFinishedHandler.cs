/*
 * Delegate type taking a sender and plain EventArgs, for tracker events.
 */
using System;

namespace melremex.navrepo.tracker
{
	internal delegate void TrackerFinishedHandler(object sender, EventArgs e);
}
