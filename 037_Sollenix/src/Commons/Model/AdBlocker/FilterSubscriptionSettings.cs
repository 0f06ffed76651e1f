namespace Sollenix.Commons.Model.AdBlocker
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter subscription settings. Determines: is filter subscription id enabled or it's not.
    /// </summary>
    [DataContract]
    public class FilterSubscriptionSettings : IDictionary<int, bool>, IEquatable<FilterSubscriptionSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSubscriptionSettings"/> class.
        /// </summary>
        public FilterSubscriptionSettings()
        {
           // The backing dictionary starts empty rather than null, so the members work right after
           // construction. DataContract deserialization does not run constructors, though, so
           // GetHashCode checks for null anyway.
           _dictionary = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Gets or sets the dictionary.
        /// </summary>
        /// <value>
        /// The dictionary.
        /// </value>
        [DataMember]
        private Dictionary<int, bool> _dictionary { get; set; }

        /// <summary>
        /// Возвращает перечислитель, который осуществляет итерацию элементов словаря.
        /// </summary>
        /// <returns>
        /// Перечислитель пар «Ключ-Значение» словаря.
        /// </returns>
        public IEnumerator<KeyValuePair<int, bool>> GetEnumerator()
        {
            // Enumeration follows the internal Dictionary, so its order is not guaranteed to match
            // insertion order or key order.
            return this._dictionary.GetEnumerator();
        }

        /// <summary>
        /// Возвращает перечислитель, который осуществляет итерацию элементов коллекции.
        /// </summary>
        /// <returns>
        /// Объект <see cref="T:System.Collections.IEnumerator"/>, который можно использовать для итерации по коллекции.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this._dictionary).GetEnumerator();
        }

        /// <summary>
        /// Добавляет элемент в коллекцию.
        /// </summary>
        /// <param name="item">Объект, добавляемый в коллекцию..</param>
        public void Add(KeyValuePair<int, bool> item)
        {
            // Add throws ArgumentException when the filter id is already present. Use the indexer
            // to overwrite an existing entry instead.
            this._dictionary.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Удаляет все элементы из коллекции.
        /// </summary>
        public void Clear()
        {
            this._dictionary.Clear();
        }

        /// <summary>
        /// Определяет, содержит ли коллекция ключ указанного элемента.
        /// </summary>
        /// <param name="item">Объект, принадлежность которого к коллекции определяется.</param>
        /// <returns>
        /// Значение true, если ключ объекта item содержится в коллекции; в противном случае — значение false.
        /// </returns>
        public bool Contains(KeyValuePair<int, bool> item)
        {
            // Checks only the key and ignores item.Value, so {5, false} counts as contained when
            // the map holds {5, true}.
            return this._dictionary.ContainsKey(item.Key);
        }

        /// <summary>
        /// Копирует элементы коллекции в массив, начиная с указанного индекса массива..
        /// </summary>
        /// <param name="array">Одномерный массив <see cref="T:KeyValuePair&lt;int,bool>"/>, в который копируются элементы из коллекции.Массив должен иметь индексацию, начинающуюся с нуля.</param><param name="arrayIndex">Отсчитываемый от нуля индекс в массиве <paramref name="array"/>, с которого копирование начинается.</param>
        public void CopyTo(KeyValuePair<int, bool>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, bool>>)this._dictionary).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Удаляет первое вхождение указанного объекта из коллекции.
        /// </summary>
        /// <param name="item">Объект, который следует удалить из коллекции.</param>
        /// <returns>
        /// Значение true, если объект item is успешно удален; в противном случае — значение false.
        /// Данный метод также возвращает значение false в случае, если объект item не найден в исходной коллекции.
        /// </returns>
        public bool Remove(KeyValuePair<int, bool> item)
        {
            // Removes by key whatever the stored flag is, so removing {5, false} also deletes an
            // entry stored as {5, true}.
            return this.Remove(item.Key);
        }

        /// <summary>
        /// Возвращает число пар «Ключ-Значение», содержащихся в словаре.
        /// </summary>
        /// <returns>
        /// Число пар «Ключ-Значение», содержащихся в словаре.
        /// </returns>
        public int Count
        {
            get
            {
                return this._dictionary.Count;
            }
        }

        /// <summary>
        /// Возвращает значение, указывающее, доступна ли коллекция только для чтения.
        /// </summary>
        /// <returns>
        /// Значение true, если коллекция доступна только для чтения; в противном случае — значение false.
        /// </returns>
        public bool IsReadOnly
        {
            get
            {
                // The map is always writable, so callers can add, change and remove filter ids
                // freely.
                return false;
            }
        }

        /// <summary>
        /// Возвращает признак того, что словарь содержит указанный ключ, либо нет.
        /// </summary>
        /// <returns>
        /// Истина, если словарь содержит указанный ключ, в противном случае — ложь.
        /// </returns>
        /// <param name="key">Ключ для поиска.</param>
        public bool ContainsKey(int key)
        {
            return this._dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Добавляет указанную пару «Ключ-Значение» в словарь.
        /// </summary>
        /// <param name="key">Ключ добавляемого элемента.</param><param name="value">Значение добавляемого элемента.</param><exception cref="T:System.ArgumentException">В словаре уже содержится элемент с заданным ключом.</exception>
        public void Add(int key, bool value)
        {
            this._dictionary.Add(key, value);
        }

        /// <summary>
        /// Удаляет элемент с заданным ключом из словаря.
        /// </summary>
        /// <returns>
        /// Истина, если элемент успешно удален, в противном случае — ложь.  Данный метод возвращает значение false, в случае, если аргумент key не найден в исходном словаре.
        /// </returns>
        /// <param name="key">Ключ удаляемого элемента.</param>
        public bool Remove(int key)
        {
            return this._dictionary.Remove(key);
        }

        /// <summary>
        /// Возвращает значение, связанное с заданным ключом.
        /// </summary>
        /// <returns>
        /// Истина, если в словаре содержится элемент с указанным ключом, в противном случае — ложь.
        /// </returns>
        /// <param name="key">Ключ значения, которое требуется получить.</param><param name="value">Когда данный метод возвращает значение, содержит значение, связанное с заданным ключом, если ключ найден; в противном случае содержит значение по умолчанию для типа параметра value. Этот параметр передается неинициализированным.</param>
        public bool TryGetValue(int key, out bool value)
        {
            return this._dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Возвращает или задает значение, связанное с указанным ключом.
        /// </summary>
        /// <returns>
        /// Значение, связанное с указанным ключом.  Если ключ не найден, попытка выполнения операции get  создает исключение <see cref="T:System.Collections.Generic.KeyNotFoundException"/>, а операция set добавляет новый элемент с данным ключом.
        /// </returns>
        /// <param name="key">Ключ значения, которое требуется получить или задать.</param>
        /// <exception cref="T:System.Collections.Generic.KeyNotFoundException">Свойство извлекается и в этом свойстве не содержится указанный ключ.</exception>
        public bool this[int key]
        {
            get
            {
                return this._dictionary[key];
            }
            set
            {
                // Setting a value adds the key if it is missing and overwrites it if present.
                // Reading a missing key throws KeyNotFoundException.
                this._dictionary[key] = value;
            }
        }

        /// <summary>
        /// Возвращает коллекцию, содержащую ключи словаря.
        /// </summary>
        /// <returns>
        /// Объект <see cref="T:System.Collections.Generic.ICollection`1"/>, содержащий ключи элементов объекта.
        /// </returns>
        public ICollection<int> Keys
        {
            get
            {
                return ((IDictionary<int, bool>)this._dictionary).Keys;
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(FilterSubscriptionSettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares the two Dictionary instances by reference, so two settings objects holding
            // identical pairs are still unequal unless they share the same dictionary.
            return object.Equals(this._dictionary, other._dictionary);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((FilterSubscriptionSettings)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            if (this._dictionary == null)
            {
                return 0;
            }

            // Uses the dictionary's reference hash, which matches the reference-based Equals. Two
            // maps with the same content will usually hash differently.
            return this._dictionary.GetHashCode();
        }

        /// <summary>
        /// Возвращает коллекцию, содержащую значения словаря.
        /// </summary>
        /// <returns>
        /// Объект <see cref="T:System.Collections.Generic.ICollection`1"/>, содержащий значения элементов объекта
        ///                     .
        /// </returns>
        public ICollection<bool> Values
        {
            get
            {
                return ((IDictionary<int, bool>)this._dictionary).Values;
            }
        }
    }
}
