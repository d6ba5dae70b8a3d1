// Namespaces that files import but that hold no type of this program.
namespace melremex.navrepo.localdb { }
namespace melremex.navrepo.settings.objects { }
namespace melremex.navrepo.database.navobjects { }
namespace melremex.navrepo.database.dataset { }
namespace melremex.navrepo.navision { }
namespace melremex.navrepo.dataaccess { }
namespace melremex.navrepo.projectmgr.logic { }
namespace melremex.navrepo.licmgr.com { }
