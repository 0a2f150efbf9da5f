/*
 * Runs a refresh loop on a thread-pool thread that calls RefreshData on the screen at a rate tied
 * to its time-per-cell grade. Start queues the loop only when none is reported running. Stop
 * raises a flag that the loop clears before it exits. The volatile isStarted flag, set inside the
 * loop and cleared in its finally block, is what IsStoped reports. Errors during a refresh are
 * written to the console and the loop keeps going.
 */
using System;



using System.Threading;

using System.Windows.Forms;


namespace Oscilloscope.Screen
{
    class SelvatecRefreshTimer
    {

        private volatile bool isStarted;

        private volatile bool isRequestingStop;

        private IOscilloscopeScreen oscs;



        public SelvatecRefreshTimer(IOscilloscopeScreen oscs)
        {

            this.oscs = oscs;

            isStarted = false;

            isRequestingStop = false;

        }



        public void Start()
        {

            if (!IsStoped())
            {

                return;

            }

            ThreadPool.QueueUserWorkItem(worker);

        }



        private void worker(object param)
        {

            try
            {

                isStarted = true;



                // The loop polls every 15 ms and refreshes once the interval has passed: three
                // times the grade value, read as milliseconds and clamped to 40 through 1000.
                // Example: a value of 0.05 gives 150 ms, 0.001 gives 3 and is raised to 40, and 1
                // gives 3000 and is cut to 1000.
                long minRefreshInterval = 40;

                long maxRefreshInterval = 1000;
                // Starting at zero makes the first poll refresh at once.
                long lastRefreshTime = 0;

                while (true)
                {

                    Thread.Sleep(15);

                    try
                    {

                        if (!isRequestingStop)
                        {

                            double refreshInterval = Oscilloscope.Adjust.TimePerCellAdjustGrade.Instance.GetValueOfGrade(oscs.GetTimePerCellGrade());

                            refreshInterval *= 3 * 1000;

                            if (refreshInterval >= maxRefreshInterval)
                            {

                                refreshInterval = maxRefreshInterval;

                            }

                            else if (refreshInterval <= minRefreshInterval)
                            {

                                refreshInterval = minRefreshInterval;

                            }
                            if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - lastRefreshTime > refreshInterval)
                            {

                                this.oscs.RefreshData();
                                lastRefreshTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

                            }

                        }
                        else
                        {
                            // Clearing the request lets a later Start run a new loop that does not
                            // stop immediately.
                            isRequestingStop = false;

                            break;

                        }

                    }

                    catch (System.Exception e1)
                    {

                        Console.WriteLine("SelvatecRefreshTimer error:" + e1.Message);

                    }

                }

            }

            catch (System.Exception e2)
            {

                Console.WriteLine("SelvatecRefreshTimer error:" + e2.Message);

            }

            finally
            {

                isStarted = false;



            }

        }
        /// <summary>
        /// Only requests the stop; the loop exits on its next poll, and IsStoped turns true only
        /// after that.
        /// </summary>
        public void Stop()
        {

            if (IsStoped())
            {

                return;

            }

            isRequestingStop = true;

        }



        public bool IsStoped()
        {

            return !isStarted;

        }

    }
}
