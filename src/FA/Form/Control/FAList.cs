namespace FA.Form.Control
{
    /// <summary>One entry of an FACombo: the text shown and the value stored.</summary>
    public class FAList
    {
        public string Display { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Display;
        }
    }
}
