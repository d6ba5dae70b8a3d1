/*
 * Callback taking a progress value, the type WebModelerExt.ProgressDelegate holds.
 */
namespace melremex.navrepo.webmodel
{
	public delegate void UpdateDelegate(int progress);
}
