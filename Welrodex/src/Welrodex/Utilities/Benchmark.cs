/*
 * Notes the start time of a named process, then on each Report call measures the time since that
 * start and, from the second call on, the time since the previous report.
 */
using System;
namespace WELRODEX.Utilities
{
    public class Benchmark
    {
        private DateTime _startTime;
        private string _processName;
        private DateTime _lastReportTime;
        private bool _reportedOnce;


        public Benchmark(string processName)
        {
            _startTime = DateTime.Now;
            _processName = processName;
        }

        public void Report(string subProcess = null)
        {
            var now = DateTime.Now;
            var subTime = (now - _startTime);
            // A null or empty subprocess name adds no label text.
            var subprocessName = !string.IsNullOrEmpty(subProcess) ? " at subprocess " + subProcess : string.Empty;

            if (!_reportedOnce)
            {
                _reportedOnce = true;
            }
            else
            {
                var sinceLastReportTime = (now - _lastReportTime);
            }

            _lastReportTime = now;
        }
    }
}
