// Namespaces the fixtures import that hold none of the classes they use: empty, they must be declared
// beside the fixtures, since an empty namespace does not reach another assembly.
namespace Assets.Scripts.Chunks { }
namespace Assets.Scripts.CraftRecipes { }
namespace Assets.Scripts.Models.Creatures { }
namespace Assets.Scripts.Creatures { }
namespace Assets.Scripts.Network { }
namespace Assets.Scripts.UI { }
namespace Assets.Scripts.UI.Managers { }
namespace Assets.Scripts.UI.Menu { }
namespace Assets.Scripts.UI.Menu.MenuFrame { }
namespace Assets.Scripts.UI.Tutorial { }
namespace Assets.Scripts.Utils { }
