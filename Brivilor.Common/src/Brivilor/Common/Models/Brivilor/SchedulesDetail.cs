/*
 * Holds one displayable schedule line and renders it as French text with date, time and duration.
 */
using Newtonsoft.Json;

namespace Brivilor.Common.Models.Brivilor
{
    public class SchedulesDetail
    {
        public string Text { get; set; }
        public DateTime DateStart { get; set; }
        public int Duration { get; set; }
        public bool IsRecurcive { get; set; }

        /// <summary>
        /// A recurring entry with Text gives "À partir du dd/MM/yy à HH:mm - N minutes, Text";
        /// every other case, recurring without Text included, gives "Le dd/MM/yy à HH:mm - N
        /// minutes". With 09:30 and 45 the tail reads "à 09:30 - 45 minutes".
        /// </summary>
        public override string ToString() {

            if (this.IsRecurcive) {

                if (string.IsNullOrEmpty(this.Text))
                {
                    return "Le " + this.DateStart.ToString("dd/MM/yy") + " à " + this.DateStart.ToString("HH:mm") + " - " + this.Duration + " minutes";
                }
                return "À partir du " + this.DateStart.ToString("dd/MM/yy") + " à " + this.DateStart.ToString("HH:mm") + " - " + this.Duration + " minutes, " + this.Text;
            }
            return "Le " + this.DateStart.ToString("dd/MM/yy") + " à " + this.DateStart.ToString("HH:mm") + " - " + this.Duration + " minutes";
        }

        /// <summary>
        /// Returns DateStart in both branches.
        /// </summary>
        public DateTime NextOccurence() {

            if (this.IsRecurcive)
            {
                return this.DateStart;
            }

            return this.DateStart;
        }
    }
}
