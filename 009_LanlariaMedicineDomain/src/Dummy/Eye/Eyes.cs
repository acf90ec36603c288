/*
 * Moves a pair of eyes between open and closed by raising Manipulated with per-eye values from the
 * shared EyeConfiguration, then recording the new position. Open, Close and Blink share one lock
 * and a move counter, and Manipulated handlers run while that lock is held. Blink closes at once
 * and schedules a reopen that fires only if no other move happened in between. Calibrate rereads
 * the four values so later moves use the current configuration.
 */
using System;
using System.Threading.Tasks;
using Lanlaria.Medicine.Domain.Configuration;

namespace Lanlaria.Medicine.Domain.Dummy.Eye
{
    public class Eyes
    {
        public event Action<int, int, EyePosition> Manipulated;

        public EyePosition CurrentPosition { get; set; }
        private EyeConfiguration conf = EyeConfiguration.GetInstance();
        private int openLeftEyeValue;
        private int closeLeftEyeValue;
        private int openRightEyeValue;
        private int closeRightEyeValue;
        private readonly object syncObj = new object();
        /// <summary>
        /// Incremented by Open and Close only; Blink's reopen task compares it with a snapshot to
        /// detect intervening moves.
        /// </summary>
        private int moves;

        public Eyes()
        {
            openLeftEyeValue = conf.OpenLeftEyeValue;
            closeLeftEyeValue = conf.CloseLeftEyeValue;
            openRightEyeValue = conf.OpenRightEyeValue;
            closeRightEyeValue = conf.CloseRightEyeValue;
        }

        public void Calibrate()
        {
            openLeftEyeValue = conf.OpenLeftEyeValue;
            closeLeftEyeValue = conf.CloseLeftEyeValue;
            openRightEyeValue = conf.OpenRightEyeValue;
            closeRightEyeValue = conf.CloseRightEyeValue;
        }

        public void Close()
        {
            lock (syncObj)
            {
                moves++;
                Manipulated?.Invoke(closeLeftEyeValue, closeRightEyeValue, EyePosition.Close);
                CurrentPosition = EyePosition.Close;
            }
        }

        public void Open()
        {
            lock (syncObj)
            {
                moves++;
                Manipulated?.Invoke(openLeftEyeValue, openRightEyeValue, EyePosition.Open);
                CurrentPosition = EyePosition.Open;
            }
        }

        public void Blink()
        {
            int movesAtBlink;
            lock (syncObj)
            {
                // An eye that is already closed is opened first so the following Close is a
                // visible transition; this open does not increment moves.
                if (CurrentPosition == EyePosition.Close)
                {
                    Manipulated?.Invoke(openLeftEyeValue, openRightEyeValue, EyePosition.Open);
                    CurrentPosition = EyePosition.Open;
                }
                Close();
                // Close has already incremented moves under the same lock, since Monitor locks are
                // re-entrant, so this snapshot identifies this blink.
                movesAtBlink = moves;
            }
            // Reopening runs on a pool thread after BlinkTime; Blink returns right away, and an
            // Open, Close or Blink called in the meantime is not reversed.
            Task.Run(() =>
            {
                Task.Delay(conf.BlinkTime).Wait();
                lock (syncObj)
                {
                    if (moves == movesAtBlink)
                        Open();
                }
            });
        }
    }
}
