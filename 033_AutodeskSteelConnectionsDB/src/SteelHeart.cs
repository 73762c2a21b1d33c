/*
 * Keeps signalling worker progress from a background thread while the process shows signs of life,
 * in non-primary processes only. StartBeating starts the loop thread, and ImAlive resets the
 * missed-beat counter, whether called directly or on each modeler processing event. StopBeating
 * clears the alive flag so the loop ends, and the loop also ends by itself after too many missed
 * beats, logging a journal comment and sending an analytics event.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.SteelConnections.ASRvtModeler;
using Autodesk.SteelConnectionsDB.Utils;
using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
    internal class SteelHeart
    {
        private SteelHeart()
        {
            // Only outside the primary process does each modeler processing event count as a life
            // sign.
            if (!Application.IsPrimaryProcess())
            {
                RevitModeler.OnModelerProcessing += RevitModeler_OnModelerProcessing;
            }
        }

        private void RevitModeler_OnModelerProcessing()
        {
            this.ImAlive();
        }

        public static SteelHeart Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Multiplied by MachinePerformanceFactor to give the missed-beat limit checked in
        /// MarkProgress.
        /// </summary>
        public int InternalLifeSignFactor { get; set; } = 1000;
        public double MachinePerformanceFactor { get; set; } = 1;

        public void StartBeating()
        {
            if (!Application.IsPrimaryProcess())
            {
                WorkerProgressNotifier.MarkProgress();
                if (_bDuringNotificationPeriod)
                {
                    ApplicationUtilities.WriteJournalComment("Cyborg: SteelHeart - Why do we StartBeating when another beating is in progress?", true);
                }

                _bDuringNotificationPeriod = true;
                System.Threading.Thread t = new System.Threading.Thread(this.MarkProgress);
                // A background thread does not keep the process running at exit.
                t.IsBackground = true;
                // Set alive before Start, or a flag left false by an earlier StopBeating would end
                // the new loop at once.
                this.ImAlive();
                t.Start();
            }
        }


        public void StopBeating()
        {
            // The loop sees this after its current 200 ms sleep and exits.
            _bAlive = false;
            if (!_bDuringNotificationPeriod)
            {
                ApplicationUtilities.WriteJournalComment("Cyborg: SteelHeart - Why do we StopBeating when no notification is in progress?", true);
            }
            _bDuringNotificationPeriod = false;
        }

        public void ImAlive()
        {
            _bAlive = true;
            _nMissedBeatsCounter = 0;
        }

        private void MarkProgress()
        {
            while (_bAlive)
            {
                WorkerProgressNotifier.MarkProgress();
                System.Threading.Thread.Sleep(_nOutsideNotificationInterval);
                _nMissedBeatsCounter += 1;
                // With defaults 1000 × 1, the limit is passed on the 1001st beat, about 200
                // seconds after the last ImAlive.
                if (_nMissedBeatsCounter > InternalLifeSignFactor * MachinePerformanceFactor)
                {
                    _bAlive = false;
                    _nMissedBeatsCounter = 0;
                    ApplicationUtilities.WriteJournalComment("Cyborg: SteelHeart beat has stopped .", true);
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    // Sortable 's' format of the current UTC time.
                    dict.Add("SteelHeartHasStopped", DateTime.UtcNow.GetDateTimeFormats('s')[0].ToString());
                    dict.Add("SteelHeartMachinePerformanceFactor", this.MachinePerformanceFactor.ToString());
                    var eventName = "Heart";
                    SteelADPAnalytics.Instance.CollectData(eventName, dict, false);
                }
            }
        }

        /// <summary>
        /// Created eagerly when the type initializes.
        /// </summary>
        private static SteelHeart _instance = new SteelHeart();
        private bool _bAlive;
        private const int _nOutsideNotificationInterval = 200;
        private int _nMissedBeatsCounter;
        private bool _bDuringNotificationPeriod;
    }
}
