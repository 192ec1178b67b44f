/*
 * Describes one orb with a name, capacity, coin balance and price. The full constructor also
 * derives a dollar Value from the balance. Json.NET maps five properties to lower-case keys and
 * skips Id.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class UserOrb
    {
        /// <summary>
        /// Coins per dollar used by getValue.
        /// </summary>
        private long COIN_VALUE_PER_DOLLAR = 100000L;

        public UserOrb(string name, int capacity, int balance, float price, int id)
        {
            this.Name = name;
            this.Capacity = capacity;
            this.Balance = balance;
            this.Price = price;
            this.Value = getValue(balance);
            this.Id = id;
        }

        /// <summary>
        /// Empty orb with every field zero or empty; Value stays 0 because getValue is not run.
        /// </summary>
        public UserOrb()
        {
            this.Name = string.Empty;
            this.Capacity = 0;
            this.Balance = 0;
            this.Price = 0;
            this.Value = 0;
            this.Id = 0;
        }

        /// <summary>
        /// Example: a balance of 250000 gives a Value of 2.5.
        /// </summary>
        private float getValue(int balance)
        {
            return (float)balance / COIN_VALUE_PER_DOLLAR;
        }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; private set; }

        [JsonProperty(PropertyName = "capacity")]
        public int Capacity { get; private set; }

        [JsonProperty(PropertyName = "balance")]
        public int Balance { get; private set; }

        [JsonProperty(PropertyName = "price")]
        public float Price { get; private set; }

        [JsonProperty(PropertyName = "value")]
        public float Value { get; private set; }

        [JsonIgnore]
        public int Id { get; private set; }

        /// <summary>
        /// Lists every field, including the derived Value, for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("name: {0}, capacity: {1}, balance: {2}, price: {3}, id: {4}, value: {5}", Name, Capacity, Balance, Price, Id, Value);
        }
    }
}
