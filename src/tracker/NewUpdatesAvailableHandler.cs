/*
 * Signature by which the tracker hands the form a newer version's ID.
 */
namespace melremex.navrepo.tracker
{
	internal delegate void NewUpdatesAvailableHandler(object sender, ListEventArgs e);
}
