/*
 * Models one checklist action, which may contain nested child actions, and reports state changes
 * through PropertyChanged. An element that is not pickable is disabled. Marking an element as done
 * enables its direct children, and clearing the mark disables them; grandchildren are not touched.
 * Every setter raises its event even when the value has not changed, and CallerMemberName supplies
 * the property name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace RobotPatient.Common.Models.PreExam
{
    public class CheckListElement : INotifyPropertyChanged
	{
		private bool markingOfMade;
		private bool pickable;
		private bool isEnabled;

		/// <summary>
		/// The constructor writes the marking flag to the field rather than through its setter, so
		/// building an element leaves its children's IsEnabled untouched. The last line then
		/// enables pickable elements and disables the rest; for example, pickable false gives
		/// IsEnabled false.
		/// </summary>
		public CheckListElement(int? id, string name, bool pickable = true, List<CheckListElement> childeren = null, bool markingOfMade = false)
        {
            Id = id;
            Name = name;
            Pickable = pickable;
            Childeren = childeren;
            this.markingOfMade = markingOfMade;
			IsEnabled = Pickable;
        }

        /// <summary>
        /// Id, Name, Pickable and Childeren serialize under the fixed Cyrillic keys shown, while
        /// MarkingOfMade and IsEnabled keep their own names.
        /// </summary>
        [JsonProperty("№ действия")]
        public int? Id { get; set; }

        [JsonProperty("Название действия")]
        public string Name { get; set; }

        [JsonProperty("Выбираемый")]
        public bool Pickable
        {
            get => pickable;
            set
            {
                pickable = value;
                // Only clearing Pickable changes IsEnabled; setting Pickable back to true does not
                // re-enable the element.
                if (!pickable)
                {
					IsEnabled = false;
                }
                OnPropertyChanged();
            }
        }

        [JsonProperty("Вложенные элементы")]
        public List<CheckListElement> Childeren { get; set; }

        public bool MarkingOfMade
        {
            get => markingOfMade;
            set
            {
                markingOfMade = value;
                Childeren?.ForEach(x => x.IsEnabled = markingOfMade);
                OnPropertyChanged();
            }
        }

		public bool IsEnabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
