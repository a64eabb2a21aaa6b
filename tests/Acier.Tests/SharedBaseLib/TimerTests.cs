using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.SharedBaseLib
{
    public class TimerTests
    {
        [Fact]
        public void CountsOnlyUnpausedTime()
        {
            EngineHost.Reset();
            Timer.Shutdown();
            Timer.Initialize();
            Timer timer = Timer.Instance;
            var changes = new System.Collections.Generic.List<Timer.EPauseState>();
            timer.OnPauseChanged += changes.Add;

            // The pause is set before step 3 and lifted before step 5, so steps 3 and 4 add no
            // game time. That gives 9 - 2 = 7 steps of time, while realTime counts all 9.
            for (int frame = 0; frame < 9; ++frame)
            {
                if (frame == 3) timer.Pause(Timer.EPauseState.PauseGameForUI);
                if (frame == 5) timer.Unpause();
                EngineHost.Step();
                timer.Step();
            }

            float step = EngineHost.FrameTime;
            Assert.Equal(7 * step, timer.time, 4);
            Assert.Equal(9 * step, timer.realTime, 4);
            // One event when the pause is set and one when it is lifted, in that order.
            Assert.Equal(new[] { Timer.EPauseState.PauseGameForUI, Timer.EPauseState.None }, changes);
        }
    }
}
