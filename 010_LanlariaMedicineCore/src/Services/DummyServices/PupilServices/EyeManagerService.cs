/*
 * Drives the simulated eyes by queuing commands on the dummy data provider: pupil openings
 * computed from illumination, periodic blinks, and periodic pupil rebuilds. Each illumination
 * sample, unless a blink or rebuild is in progress, goes through the current pathology handler
 * delegate, which updates both openings by ref; the pair is sent, and each reference level then
 * drifts 0.15 units per second toward that side's sample. Two timers run blinking and rebuilding
 * on thread-pool threads, and background tasks clear isBlinking and isRebuilding after configured
 * delays. Manual mode stops the automatic behaviour and makes SetPatalogy and BlockRebuilding
 * ignore calls; CloseEye and OpenEye act only in manual mode.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Core.Services.DummyServices.PupilServices.PupilPathologyHandlers;
using Lanlaria.Medicine.Domain.Dummy.Pupils;
using Lanlaria.Medicine.Domain.Dummy.Pupils.Pathologies;

namespace Lanlaria.Medicine.Core.Services.DummyServices.PupilServices
{
	public class EyeManagerService : IEyeManager
	{
		/// <summary>
		/// Changed only through SetManualMode.
		/// </summary>
		public bool IsManualMode { get; private set; }

		private Random rand = new Random(DateTime.Now.Millisecond);
		private bool blockRebuilding = false;
		/// <summary>
		/// Set by PupilsRebuild and cleared by a task TimeRebuilding ms later; while true,
		/// illumination samples produce no pupil command.
		/// </summary>
		private bool isRebuilding = false;
		private readonly Timer rebuilderTimer;
		private readonly object isBlinkingLocker = new object();
		private readonly IDummyDataProvider dataProvider;
		private EyeConfiguration configuration;
		private readonly Timer eyeBlinkingTimer;
		/// <summary>
		/// Written under isBlinkingLocker by the blink tasks; while true, illumination samples
		/// produce no pupil command.
		/// </summary>
		private bool isBlinking = false;
		/// <summary>
		/// Openings in the range 0 to 1, starting half open; the handler delegate overwrites them
		/// through ref.
		/// </summary>
		private double currentLeftPupilOpening = 0.5;
		private double currentRightPupilOpening = 0.5;
		/// <summary>
		/// Reference illumination per eye: 120 until the first sample replaces it, then moved
		/// slowly toward each handled sample.
		/// </summary>
		private double leftNormalIllumination = 120;
		private double rightNormalIllumination = 120;

		/// <summary>
		/// Not started at construction, so the first handled sample sees deltaTime 0 and the
		/// reference levels do not drift on it.
		/// </summary>
		private readonly Stopwatch pupilStopwatch = new Stopwatch();
		/// <summary>
		/// Measures how long rebuilding stayed blocked, so BlockRebuilding can shorten the next
		/// wait.
		/// </summary>
		private readonly Stopwatch blockStopwatch = new Stopwatch();

		public EyeManagerService(IDummyDataProvider dataProvider)
		{
			configuration = EyeConfiguration.GetInstance();

			// Runs while IsManualMode is still false, so HandlerDelegate is set to the healthy
			// handler before any sample can arrive.
			SetPatalogy(PupilPathologyType.Health);

			this.dataProvider = dataProvider;
			// This one-shot handler records the first illumination as the baseline level and then
			// unsubscribes itself; it is subscribed first, so the first sample is measured against it.
			this.dataProvider.IlluminationReceived += IllumitationStartSettings;
			this.dataProvider.IlluminationReceived += DataProviderOnIlluminationReceived;
			// The first rebuild comes TimeBetweenRebuilding ms after construction and then repeats
			// at that period.
			rebuilderTimer = new Timer(state =>
			{
				PupilsRebuild();
			}, null, configuration.TimeBetweenRebuilding, configuration.TimeBetweenRebuilding);
			// A blink every MinTimeBitweenBlinks milliseconds; ToBlink adds the random pause.
			eyeBlinkingTimer = new Timer(ToBlink, null, configuration.MinTimeBitweenBlinks, configuration.MinTimeBitweenBlinks);
		}

		/// <summary>
		/// Sends the rebuild command and keeps isRebuilding set for TimeRebuilding ms; samples in
		/// that span are skipped.
		/// </summary>
		private void PupilsRebuild()
		{
			if (IsManualMode)
				return;

			isRebuilding = true;
			dataProvider.AddCommand(DataProviders.Commands.CommandCreator.CreateRebuildPupilCommand());
			Task.Factory.StartNew(() =>
			{
				Thread.Sleep(configuration.TimeRebuilding);
				isRebuilding = false;
			});
		}

		private void IllumitationStartSettings(Illumination illumination)
		{
			leftNormalIllumination = illumination.Left;
			rightNormalIllumination = illumination.Rigth;
			dataProvider.IlluminationReceived -= IllumitationStartSettings;
		}

		/// <summary>
		/// Runs on the timer thread. For example, with PupillaryResponseTime 100 and BlinkTime 300,
		/// isBlinking is set about 100 ms after the close command and cleared about 100 ms after
		/// the open command that follows 300 ms later.
		/// </summary>
		public void ToBlink(object state = null)
		{
			if (IsManualMode)
				return;

			// rand.Next returns 0 up to RangeTimeBitweenBlinks minus one, and this sleep holds the
			// timer thread for that long.
			Thread.Sleep(rand.Next(configuration.RangeTimeBitweenBlinks));

			dataProvider.AddCommand(DataProviders.Commands.CommandCreator.
				CreateEyeCommand(configuration.LeftCloseEyelid, configuration.RightCloseEyelid));
			Task.Factory.StartNew(() =>
			{
				Thread.Sleep(configuration.PupillaryResponseTime);
				lock (isBlinkingLocker)
				{
					isBlinking = true;
				}
			});

			Task.Factory.StartNew(() =>
			{
				Thread.Sleep(configuration.BlinkTime);
				dataProvider.AddCommand(DataProviders.Commands.CommandCreator.
					CreateEyeCommand(configuration.LeftOpenEyelid, configuration.RightOpenEyelid));
				Task.Factory.StartNew(() =>
				{
					Thread.Sleep(configuration.PupillaryResponseTime);
					lock (isBlinkingLocker)
					{
						isBlinking = false;
					}
				});
			});
		}

		/// <summary>
		/// Accepts only Health and Unfriendly; any other value throws. Ignored in manual mode.
		/// </summary>
		public void SetPatalogy(PupilPathologyType pupilPathology)
		{
			if (IsManualMode)
				return;

			switch (pupilPathology)
			{
				case PupilPathologyType.Health:
					HandlerDelegate = PupilPathologyHandlers.PupilPathologyHandlers.GetChangedHealthPulils;
					break;
				case PupilPathologyType.Unfriendly:
					HandlerDelegate = PupilPathologyHandlers.PupilPathologyHandlers.GetChangedUnfriendlyPulils;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(pupilPathology), pupilPathology, null);
			}
		}

		/// <summary>
		/// Blocking stops the rebuild timer. Unblocking counts the blocked time against the period:
		/// with TimeBetweenRebuilding 10000 and 3000 ms blocked, the next rebuild comes after 7000
		/// ms; after 12000 ms blocked it comes at once.
		/// </summary>
		public void BlockRebuilding(bool isBlock)
		{
			if (IsManualMode)
				return;

			blockRebuilding = isBlock;
			if (isBlock)
			{
				blockStopwatch.Restart();
				rebuilderTimer.Change(Timeout.Infinite, Timeout.Infinite);
			}
			else
			{
				var deltaTime = (int)blockStopwatch.ElapsedMilliseconds;
				if (deltaTime < configuration.TimeBetweenRebuilding)
				{
					rebuilderTimer.Change(configuration.TimeBetweenRebuilding - deltaTime,
						configuration.TimeBetweenRebuilding);
				}
				else
				{
					rebuilderTimer.Change(0 ,configuration.TimeBetweenRebuilding);
				}
			}
		}

		public void SetManualMode(bool isManual)
		{
			// The open command is sent while IsManualMode still holds its old value; OpenEye acts
			// only in manual mode, so the eyes open only when leaving manual mode.
			if (isManual.Equals(false))
				OpenEye();
			IsManualMode = isManual;
		}

		/// <summary>
		/// Ручное закрытие глаз
		/// </summary>
		public void CloseEye()
		{
			if (IsManualMode)
				dataProvider.AddCommand(DataProviders.Commands.CommandCreator.
					CreateEyeCommand(configuration.LeftCloseEyelid, configuration.RightCloseEyelid));
		}

		/// <summary>
		/// Ручное открытие глаз
		/// </summary>
		public void OpenEye()
		{
			if (IsManualMode)
				dataProvider.AddCommand(DataProviders.Commands.CommandCreator.
					CreateEyeCommand(configuration.LeftOpenEyelid, configuration.RightOpenEyelid));
		}

		/// <summary>
		/// Chosen by SetPatalogy; reads the samples and writes both openings through ref.
		/// </summary>
		private PupilPathologyHandlers.PupilHandlerDelegate HandlerDelegate;

		private void DataProviderOnIlluminationReceived(Illumination illumination)
		{
			if (IsManualMode)
			{
				// Restarting here keeps the time spent in manual mode out of the first deltaTime
				// after manual mode ends.
				pupilStopwatch.Restart();
				return;
			}

			// The stopwatch restarts on every sample, even a skipped one or one in manual mode, so
			// deltaTime covers only the gap since the previous sample.
			if (!isBlinking && !isRebuilding)
			{
				double deltaTime = pupilStopwatch.ElapsedMilliseconds;
				HandlerDelegate(ref currentLeftPupilOpening, ref currentRightPupilOpening, deltaTime,
					leftNormalIllumination, rightNormalIllumination, illumination, configuration);
				Console.WriteLine($"Illumination Left {illumination.Left}. Illumination Right {illumination.Rigth}");
				Console.WriteLine($"Normal Left {leftNormalIllumination}. Normal Right {rightNormalIllumination}");
				Console.WriteLine($"Cur Left {currentLeftPupilOpening}. Right {currentRightPupilOpening}");
				dataProvider.AddCommand(DataProviders.Commands.CommandCreator.CreatePupilCommand(currentLeftPupilOpening, currentRightPupilOpening));
				// Drift example: a 200 ms gap moves the reference by 0.15 × 0.2 = 0.03 toward the
				// sample. A sample equal to the reference moves it down.
				if (illumination.Left > leftNormalIllumination)
					leftNormalIllumination += 0.15 * (deltaTime / 1000.0);
				else
					leftNormalIllumination -= 0.15 * (deltaTime / 1000.0);

				if (illumination.Rigth > rightNormalIllumination)
					rightNormalIllumination += 0.15 * (deltaTime / 1000.0);
				else
					rightNormalIllumination -= 0.15 * (deltaTime / 1000.0);
			}
			pupilStopwatch.Restart();
		}
	}
}
