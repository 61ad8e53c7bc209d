// Declared for the using directive of DataManager/ArmoniaLoginManager.cs, which uses no type of it.
namespace Armonia.DataManager.Interfaces
{
}
