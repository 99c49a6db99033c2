using System.Collections.Generic;

namespace ExpressionCalculator
{
    /// <summary>
    /// Used to store ad restore list of CalculatorMemento
    /// </summary>
    internal class ExpressionMemory
    {
        public List<CalculatorMemento> Memento { get; set; }
        /// <summary>
        /// Index of the next memento Get returns; Add points it at the newest entry.
        /// </summary>
        private int _currentPosition;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExpressionMemory()
        {
            this.Memento = new List<CalculatorMemento>();
        }

        /// <summary>
        /// Gets last added CalculatorMemento object
        /// </summary>
        public CalculatorMemento Get()
        {
            if (Memento.Count < 1) return null;
            // Returns the current entry, then steps back toward older ones; after the oldest it
            // wraps to the newest, e.g. with 3 entries: 2, 1, 0, 2.
            var memento = Memento[_currentPosition--];

            // The wrap keeps the index in range for the next Get as long as the list has not
            // shrunk.
            if (_currentPosition < 0)
                _currentPosition = Memento.Count - 1;
            return memento;
        }

        /// <summary>
        /// Adds CalculatorMemento object to list
        /// </summary>
        public void Add(CalculatorMemento item)
        {
            Memento.Add(item);
            _currentPosition = Memento.Count - 1;
        }

        /// <summary>
        /// Clears memory list
        /// </summary>
        public void Clear()
        {
            // The position is not reset here; the next Add sets it again, and Get returns null
            // while the list is empty.
            Memento.Clear();
        }
    }
}
