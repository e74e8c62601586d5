namespace RaceGame.Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            return 0;
        }
    }
}
