namespace CSharpProject
{
    public static class ButtonUtil
    {
        /// <summary>
        /// Read by every button wired with AddLitsener; cleared while cards animate.
        /// </summary>
        public static bool IsCanClick = true;
    }
}
