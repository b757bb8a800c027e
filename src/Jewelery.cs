// Namespaces the candy files import; nothing of the game lives in them.
namespace Jewelery.Core.EntityObject { }
namespace Jewelery.Match3.Model { }
namespace Jewelery.Match3.Engine { }
namespace Jewelery.Match3.Ui { }
namespace Jewelery.Model.Candy { }
