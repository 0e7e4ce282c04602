// The start: does Unity's part to run the game (filled in by the start issue).
public static class Program
{
    public static void Main(string[] args) { }
}
