using System;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// A player's quests: tells listeners when the train is sent and when it returns.
    /// </summary>
    public class PlayerQuests
    {
        public event Action OnTrainSend;
        public event Action OnTrainReturn;

        public void TrainSent()
        {
            OnTrainSend?.Invoke();
        }

        public void TrainReturned()
        {
            OnTrainReturn?.Invoke();
        }
    }
}
