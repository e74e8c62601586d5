/*
 * String constants that name game log events, each valued as its own name: entering the game, a
 * successful load, the first game's start and end, and a level's start, finish or failure.
 */
namespace RaceGame
{
    static class LogEventIds
    {
        public const string ENTER_GAME = "ENTER_GAME";
        public const string LOAD_SUCCESS = "LOAD_SUCCESS";
        public const string FIRST_START_GAME = "FIRST_START_GAME";
        public const string FIRST_END_GAME = "FIRST_END_GAME";
        public const string START_LEVEL = "START_LEVEL";
        public const string FINISH_LEVEL = "FINISH_LEVEL";
        public const string FAILED_LEVEL = "FAILED_LEVEL";
    }
}
