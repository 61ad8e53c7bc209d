// Declared for the using directive of Model/Host.cs, which uses no type of it.
namespace Armonia.Common.Utilities
{
}
