/*
 * Holds a garment's title, category and brand as plain settable strings.
 */
namespace exam.Model
{
    public class Clothes
    {
        public string Title { get; set; }
        public string Category { get; set; }
        public string Brand { get; set; }
    }
}
