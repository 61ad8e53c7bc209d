// Declared for the using directive of AutoTest/Tests/ShowHideDetailsTest.cs, which uses no type of it.
namespace Armonia.Events
{
}
