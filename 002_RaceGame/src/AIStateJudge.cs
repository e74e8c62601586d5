/*
 * Waiting AI state that reads the real player's state each update. Moving on the road leads to
 * MoveInRoad. A fly death calls Reborn and stays in Judge. Any other state keeps waiting.
 */
namespace RaceGame
{
    class AIStateJudge : BaseAIState
    {
        public AIStateJudge(AgentPlayer owner) : base(owner, EAIState.Judge)
        {
        }

        public override EAIState GetNextState()
        {
            var playerState = owner.realPlayer.currentState;
            switch (playerState)
            {
                case EPlayerState.MoveInRoad:
                    return EAIState.MoveInRoad;
                case EPlayerState.FlyDead:
                    owner.realPlayer.Reborn();
                    break;
            }
            return EAIState.None;
        }
    }
}
