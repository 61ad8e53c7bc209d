// Declared for the using directive of Framework/ArmoniaFeedManager.cs, which uses no type of it.
namespace Armonia.Common.Resources
{
}
