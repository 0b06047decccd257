namespace AutoSearch.Models
{
    /// <summary>
    /// Id and name pair that LINQ to Entities fills through an initializer.
    /// </summary>
    public class IdNamePair<T1, T2>
    {
        public T1 id { get; set; }
        public T2 name { get; set; }
    }
}
