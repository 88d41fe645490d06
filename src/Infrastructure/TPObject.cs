/*
 * Holds one toolpath's name, axis type and display attributes as kept in PMStatic.TPList, and
 * AxisType is compared case-insensitively against free.
 */
namespace Library_PM_FAC.Infrastructure
{
    class TPObject
    {
        public string Name { get; set; }
        public string AxisType { get; set; }
        public bool SimOVEnabled { get; set; }
        public string AzimuthAngle { get; set; }
        public bool HasError { get; set; }
    }
}
