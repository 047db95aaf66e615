/*
 * Pins down the small helpers: EnumHelperT lookups over ZPackConst and LocalLogStatus,
 * ConstDictionary's answer for unknown keys, and Clone on ClonableObject and on the cloneable list
 * and hash set. Rate and Quote are fixtures. Quote derives from ClonableObject and mixes a value
 * type, a string, a plain reference, a cloneable list and a plain List, so one clone covers each
 * kind of member.
 */
using System;
using System.Linq;
using Selriro.Common.Archiver;
using Selriro.Common.ClassesDefinition;
using Xunit;

namespace Selriro.Common.Tests
{
    /// <summary>
    /// Does not derive from ClonableObject. A CloneableList therefore keeps Rate items by
    /// reference, as the rates check shows.
    /// </summary>
    public class Rate
    {
        public double Value { get; set; }
    }

    public class Quote : ClonableObject
    {
        public int Paper { get; set; }
        public string Name { get; set; }
        public Rate Last { get; set; }
        public CloneableList<string> Tags { get; set; }
        /// <summary>
        /// A plain List, yet the copy holds new Rate objects, so Clone copies deeper than the list
        /// type alone would suggest.
        /// </summary>
        public System.Collections.Generic.List<Rate> History { get; set; }
    }

    public class HelperTests
    {
        // J26
        [Fact]
        public void EnumHelperLooksUpNamesAndDescriptions()
        {
            // GetDescription returns the Description text. GetID maps a member name to its numeric
            // value and gives -1 for an unknown name.
            Assert.Equal("ZL9", EnumHelperT<ZPackConst>.GetDescription(ZPackConst.ZLib9));
            Assert.Equal(1, EnumHelperT<ZPackConst>.GetID("NetGZip"));
            Assert.Equal(-1, EnumHelperT<ZPackConst>.GetID("Rar"));
            Assert.True(EnumHelperT<ZPackConst>.IsExists("NoSupport"));
            // IsExists matches whole member names only, so the prefix ZL is not found.
            Assert.False(EnumHelperT<ZPackConst>.IsExists("ZL"));
            // GetDescID looks up by description text and is case sensitive: ND finds 2, while nd
            // gives -1.
            Assert.Equal(2, EnumHelperT<ZPackConst>.GetDescID("ND"));
            Assert.Equal(-1, EnumHelperT<ZPackConst>.GetDescID("nd"));
            // MaxValue is the largest value (12) while Count is the number of members (14). The
            // values are therefore not a dense range, and -2 shows that negative members exist.
            Assert.Equal(12, EnumHelperT<ZPackConst>.MaxValue);
            Assert.Equal(14, EnumHelperT<ZPackConst>.Count);
            Assert.Equal(14, EnumHelperT<ZPackConst>.Enums.Count);
            Assert.Contains(-2, EnumHelperT<ZPackConst>.Values);
            Assert.Contains("NU", EnumHelperT<ZPackConst>.Descriptions);
            // Without a Description the name stands for it
            Assert.Equal("Exception", EnumHelperT<LocalLogStatus>.GetDescription(LocalLogStatus.Exception));
            // A value with no member gives an empty string instead of throwing.
            Assert.Equal("", EnumHelperT<ZPackConst>.GetDescription((ZPackConst)77));
        }

        [Fact]
        public void ConstDictionaryGivesTheDefaultForAMissingKey()
        {
            ConstDictionary dictionary = new ConstDictionary();
            // Key 1 has a stored value, while an unknown key gives null instead of throwing.
            Assert.Equal("111", dictionary.GetValue(1));
            Assert.Null(dictionary.GetValue(7));
        }

        // J27
        [Fact]
        public void CloneCopiesAnObjectDeeply()
        {
            Quote quote = new Quote { Paper = 1101, Name = "Bank", Last = new Rate { Value = 52.3 }, Tags = new CloneableList<string> { "TA35" }, History = new System.Collections.Generic.List<Rate> { new Rate { Value = 51.9 } } };
            Quote copy = (Quote)quote.Clone();

            Assert.Equal(1101, copy.Paper);
            Assert.Equal("Bank", copy.Name);
            // Last is a plain Rate yet comes back as a new instance, so nested objects are copied
            // even when their type is not cloneable.
            Assert.NotSame(quote.Last, copy.Last);
            Assert.Equal(52.3, copy.Last.Value);
            Assert.NotSame(quote.Tags, copy.Tags);
            Assert.Equal(51.9, copy.History.Single().Value);
            Assert.NotSame(quote.History[0], copy.History[0]);

            // Changes to the copy must not reach the original: its Rate stays 52.3 and its Tags
            // keep one item.
            copy.Last.Value = 60;
            copy.Tags.Add("TA125");
            Assert.Equal(52.3, quote.Last.Value);
            Assert.Single(quote.Tags);
            // Null members stay null in the clone.
            Assert.Null(((Quote)new Quote().Clone()).Last);
        }

        [Fact]
        public void CloneableCollectionsCloneCloneableItems()
        {
            // Items that derive from ClonableObject are cloned one by one.
            CloneableList<Quote> quotes = new CloneableList<Quote> { new Quote { Paper = 1 }, new Quote { Paper = 2 } };
            CloneableList<Quote> quotesCopy = (CloneableList<Quote>)quotes.Clone();
            Assert.Equal(new[] { 1, 2 }, quotesCopy.Select(q => q.Paper));
            Assert.NotSame(quotes[0], quotesCopy[0]);

            // A null after a cloneable first item stays null
            Assert.Null(((CloneableList<Quote>)new CloneableList<Quote> { new Quote(), null }.Clone())[1]);
            Assert.Equal(new[] { "a", null }, (CloneableList<string>)new CloneableList<string> { "a", null }.Clone());

            CloneableList<Rate> rates = new CloneableList<Rate> { new Rate() };
            // Rate is not cloneable, so the list copy holds the same item reference.
            Assert.Same(rates[0], ((CloneableList<Rate>)rates.Clone())[0]);

            CloneableList<string> names = new CloneableList<string> { "a", "b" };
            Assert.Equal(names, (CloneableList<string>)names.Clone());
            Assert.Empty((CloneableList<string>)new CloneableList<string>().Clone());

            // A hash-set clone is a new set with equal members.
            CloneableHashSet<string> set = new CloneableHashSet<string> { "a", "b" };
            CloneableHashSet<string> setCopy = (CloneableHashSet<string>)set.Clone();
            Assert.True(set.SetEquals(setCopy));
            Assert.NotSame(set, setCopy);

            // Cloneable members of a hash set are cloned too, keeping their values.
            CloneableHashSet<Quote> quoteSet = new CloneableHashSet<Quote> { quotes[0] };
            Quote cloned = ((CloneableHashSet<Quote>)quoteSet.Clone()).Single();
            Assert.NotSame(quotes[0], cloned);
            Assert.Equal(1, cloned.Paper);

            // Value-type members are simply copied.
            CloneableHashSet<int> numbers = new CloneableHashSet<int> { 3, 4 };
            Assert.True(numbers.SetEquals((CloneableHashSet<int>)numbers.Clone()));
        }
    }
}
