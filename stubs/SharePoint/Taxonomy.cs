// Stand-in for SharePoint Server 2013 managed metadata (Microsoft.SharePoint.Taxonomy): one term store in the farm,
// in memory, and the taxonomy field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Taxonomy
{
    /// <summary>
    /// Every session, whatever site it is given, returns the same static term store. Groups, term
    /// sets and terms are held in nested lists, and a term set finds a term at any depth by walking
    /// them.
    /// </summary>
    public class TaxonomySession
    {
        static readonly TermStore FarmTermStore = new TermStore();

        public TaxonomySession(SPSite site) { }

        public TermStore DefaultKeywordsTermStore => FarmTermStore;
    }

    public class TermStore
    {
        readonly List<Group> groups = new List<Group>();

        public Guid Id { get; } = Guid.NewGuid();
        public IEnumerable<Group> Groups => groups;

        public Group CreateGroup(string name, Guid newGroupId)
        {
            if (groups.Any(g => g.Id == newGroupId)) throw new InvalidOperationException(string.Format("The group {0} already exists.", newGroupId));
            var group = new Group(this, name, newGroupId);
            groups.Add(group);
            return group;
        }

        /// <summary>Changes take effect as they are made in memory; nothing is left to commit.</summary>
        public void CommitAll() { }
    }

    public class Group
    {
        readonly List<TermSet> termSets = new List<TermSet>();

        internal Group(TermStore store, string name, Guid id) { TermStore = store; Name = name; Id = id; }

        public Guid Id { get; }
        public string Name { get; }
        public TermStore TermStore { get; }
        public IEnumerable<TermSet> TermSets => termSets;

        public TermSet CreateTermSet(string name, Guid newTermSetId, int lcid)
        {
            var termSet = new TermSet(TermStore, name, newTermSetId);
            termSets.Add(termSet);
            return termSet;
        }
    }

    /// <summary>What a term set and a term share: their child terms and sort order.</summary>
    public abstract class TermSetItem
    {
        readonly List<Term> terms = new List<Term>();

        internal TermSetItem(TermStore store, string name, Guid id) { TermStore = store; Name = name; Id = id; }

        public Guid Id { get; }
        public string Name { get; }
        public TermStore TermStore { get; }
        public string CustomSortOrder { get; set; }
        public IEnumerable<Term> Terms => terms;

        /// <summary>
        /// The language is ignored here, whereas SharePoint labels the new term in that language.
        /// </summary>
        public Term CreateTerm(string name, int lcid, Guid newTermId)
        {
            var term = new Term(TermStore, name, newTermId);
            terms.Add(term);
            return term;
        }

        internal IEnumerable<Term> AllTerms => terms.SelectMany(t => new[] { t }.Concat(t.AllTerms));
    }

    public class TermSet : TermSetItem
    {
        internal TermSet(TermStore store, string name, Guid id) : base(store, name, id) { }

        public Term GetTerm(Guid termId) { return AllTerms.FirstOrDefault(t => t.Id == termId); }
    }

    public class Term : TermSetItem
    {
        internal Term(TermStore store, string name, Guid id) : base(store, name, id) { }
    }

    /// <summary>A lookup field into the site's TaxonomyHiddenList, bound to a term set of a term store.</summary>
    public class TaxonomyField : SPFieldLookup
    {
        internal TaxonomyField(XElement schema) : base(schema) { }

        public Guid TextField { get => GetGuid("TextField"); set => Set("TextField", value); }
        public Guid AnchorId { get => GetGuid("AnchorId"); set => Set("AnchorId", value); }
        public Guid TermSetId { get => GetGuid("TermSetId"); set => Set("TermSetId", value); }
        public Guid SspId { get => GetGuid("SspId"); set => Set("SspId", value); }
        public string TargetTemplate { get => Get("TargetTemplate"); set => Set("TargetTemplate", value); }
    }
}
