/*
 * Turns the raw sensor samples of a session into chart points, one series for compression and one
 * for ventilation, with x in milliseconds since the session start. Samples are read from every
 * action of every cycle in stored order. A second pass then copies them into a new list, inserting
 * evenly spaced intermediate points wherever the value jumps by more than 10 between neighbours.
 * As a result, the plotted curve climbs in steps instead of one leap.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.Domain.Cpr.Session;


namespace Lanlaria.Medicine.Core.Cpr.Reporter
{
    /// <summary>
    /// x is a millisecond offset from the session start, truncated by the cast, and y is the sample
    /// value.
    /// </summary>
    public class Point
    {
        public int x { get; set; }
        public int y { get; set; }
    }

    public class SessionPoints
    {
        /// <summary>
        /// Compression values are negated, so deeper presses plot lower. The session's StartTime
        /// must have a value, since .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        public List<Point> GetAllCompression(CprSession session)
        {
            var rawPointsList = new List<Point>();
            var normalizedPointsList = new List<Point>();
            foreach (var cycle in session.Cycles)
            {
                foreach (var cprAction in cycle.CprActions)
                {
                    rawPointsList.AddRange(cprAction.Data.Select(data => new Point
                    {
                        x = (int)(data.DateTime - session.StartTime.Value).TotalMilliseconds,
                        y = data.Compression * -1
                    }));

                }
            }

            // i always equals normalizedPointsList.Count, so normalizedPointsList[i - 1] is the
            // last point written; each branch that adds points raises i by the same number.
            int i = 0;
            foreach (var rawPoint in rawPointsList)
            {
                if (normalizedPointsList.Count == 0)
                {
                    normalizedPointsList.Add(rawPoint);
                    ++i;
                }
                else
                {
                    // After this line, yDelta is the negated size of the jump and is never
                    // positive: a rise is flipped, and a fall is already negative.
                    int yDelta = rawPoint.y - normalizedPointsList[i - 1].y;
                    if (rawPoint.y > normalizedPointsList[i - 1].y) yDelta = yDelta * -1;

                    // Jumps of exactly 10 or less are copied without extra points.
                    if (yDelta > 10 || yDelta < -10)
                    {
                        var xDelta = rawPoint.x - normalizedPointsList[i - 1].x;
                        // Two points at one third and two thirds of the way are inserted; [i - 1]
                        // still names the earlier point while both are added, because i is raised
                        // only afterwards. Example: previous (0, -50) and raw (90, -20) give
                        // yDelta -30 and the points (30, -40) and (60, -30), followed by the raw
                        // point.
                        if (rawPoint.y > normalizedPointsList[i - 1].y)
                        {
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 3,
                                y = normalizedPointsList[i - 1].y - yDelta / 3
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 3 * 2,
                                y = normalizedPointsList[i - 1].y - yDelta / 3 * 2
                            });
                        }
                        else
                        {
                            // For a fall, the negative yDelta is added, moving the value down
                            // toward the raw point; integer division truncates, so a yDelta of -14
                            // gives steps of -4 and -8.
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 3,
                                y = normalizedPointsList[i - 1].y + yDelta / 3
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 3 * 2,
                                y = normalizedPointsList[i - 1].y + yDelta / 3 * 2
                            });
                        }

                        i = i + 2;
                    }
                    normalizedPointsList.Add(rawPoint);
                    ++i;
                }
            }
            return normalizedPointsList;
        }


        /// <summary>
        /// Ventilation values keep their sign, and the same StartTime precondition applies.
        /// </summary>
        public List<Point> GetAllVentilation(CprSession session)
        {
            var rawPointsList = new List<Point>();
            var normalizedPointsList = new List<Point>();
            foreach (var cycle in session.Cycles)
            {
                foreach (var cprAction in cycle.CprActions)
                {
                    rawPointsList.AddRange(cprAction.Data.Select(data => new Point
                    {
                        x = (int)(data.DateTime - session.StartTime.Value).TotalMilliseconds,
                        y = data.Ventilation
                    }));
                }
            }

            int i = 0;
            foreach (var rawPoint in rawPointsList)
            {
                if (normalizedPointsList.Count == 0)
                {
                    normalizedPointsList.Add(rawPoint);
                    ++i;
                }
                else
                {
                    // Unlike the compression series, yDelta keeps its sign here, so the same
                    // formulas serve both directions.
                    int yDelta = rawPoint.y - normalizedPointsList[i - 1].y;
                    if (yDelta > 10 || yDelta < -10)
                    {
                        var xDelta = rawPoint.x - normalizedPointsList[i - 1].x;

                        // A jump that arrives less than 1000 ms after the last point is copied as
                        // is, so only slower changes get intermediate points.
                        if (xDelta < 1000)
                        {
                            normalizedPointsList.Add(rawPoint);
                            ++i;
                            continue;
                        }
                        // For a falling value, as for a rising one, the fifths are added from 1/5
                        // up to 4/5, in time order. yDelta keeps its sign, so it is negative
                        // here.
                        if (rawPoint.y < normalizedPointsList[i - 1].y)
                        {
                            // The quotient is truncated before it is multiplied, so a yDelta of
                            // -14 gives offsets of -2, -4, -6 and -8, and the last inserted point
                            // stays 6 short of the raw value.
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5,
                                y = normalizedPointsList[i - 1].y + yDelta / 5
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 2,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 * 2
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 3,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 * 3
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 4,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 * 4
                            });
                        }
                        else
                        {
                            // Example: previous (0, 0) and raw (2000, 50) yield (400, 10), (800,
                            // 20), (1200, 30) and (1600, 40) before the raw point.
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5,
                                y = normalizedPointsList[i - 1].y + yDelta / 5
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 2,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 *2
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 3,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 * 3
                            });
                            normalizedPointsList.Add(new Point
                            {
                                x = normalizedPointsList[i - 1].x + xDelta / 5 * 4,
                                y = normalizedPointsList[i - 1].y + yDelta / 5 * 4
                            });
                            
                        }
                        // Keeps i equal to the list count after the four insertions.
                        i = i + 4;
                    }
                    // The raw point itself is kept after any inserted points, so no sample is
                    // dropped from the series.
                    normalizedPointsList.Add(rawPoint);
                    ++i;
                }
            }
            return normalizedPointsList;
        }
    }
}
