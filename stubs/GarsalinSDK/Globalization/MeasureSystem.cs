// Stand-in for the vendor SDK's unit systems.
namespace GarsalinSDK.Globalization
{
    public class MeasureSystem
    {
        public static readonly MeasureSystem International = new MeasureSystem("International");
        public static readonly MeasureSystem Imperial = new MeasureSystem("Imperial");

        private MeasureSystem(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The unit system the whole process shows values in.
        /// </summary>
        public static MeasureSystem CurrentMeasureSystem { get; set; } = International;

        public string Name { get; }

        public override string ToString() => Name;
    }
}
