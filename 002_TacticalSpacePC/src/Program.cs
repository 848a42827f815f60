#if WINDOWS || XBOX
namespace TacticalSpacePC
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (TacticalSpace game = new TacticalSpace())
            {
                game.Run();
            }
        }
    }
}
#endif
