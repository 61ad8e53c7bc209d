// Declared for the using directive of Framework/AudioSystemManagementService.cs, which uses no type of it.
namespace Armonia.Config
{
}
