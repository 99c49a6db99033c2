/*
 * Keeps stored calculator snapshots in a list and hands them back newest first, in a cycle. Each
 * Add points the cursor at the newest entry, and each Get returns the entry under the cursor and
 * then steps back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WpfApplication2
{
    class ExpressionMemory
    {
        private List<CalculatorMemento> _memento;
        public List<CalculatorMemento> Memento
        {
            get { return _memento; }
            set { _memento = value; }
        }

        public ExpressionMemory()
        {
            Memento = new List<CalculatorMemento>();
        }

        private int _currentPosition = 0;
        public CalculatorMemento Get()
        {
            if (Memento.Count < 1) return null;
            // With three entries after an Add, calls return indexes 2, 1 and 0, then 2 again.
            CalculatorMemento item = Memento[_currentPosition--];
            if (_currentPosition < 0) _currentPosition = Memento.Count - 1;
            return item;
        }

        public void Add(CalculatorMemento item)
        {
            Memento.Add(item);
            _currentPosition = Memento.Count - 1;
        }

        public void Clear()
        {
            Memento.Clear();
        }
    }

}
