namespace Installator
{
    static class WpfSingleInstance
    {
        /// <summary>
        /// Key of the start argument in the application's resources.
        /// </summary>
        public const string StartArgKey = "StartArg";
    }
}
