using System.Runtime.CompilerServices;

// The tests drive the game's own network classes (NetworkHelper, MessageInvoker, ...), which are
// internal; the game server stand-in uses the same classes.
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("GameServer")]
