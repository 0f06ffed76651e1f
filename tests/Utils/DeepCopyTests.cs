/*
 * Tests that the Copy extension duplicates an object graph while keeping its reference structure.
 */
using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Utils.Collections;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class DeepCopyTests
    {
        private class Node
        {
            public string Name;
            public Node Next;
            public List<Node> Children = new List<Node>();
            public Node[] Pair = new Node[2];
        }

        [Test]
        public void CopyIsDeepAndKeepsSharedAndCyclicReferences()
        {
            var child = new Node { Name = "child" };
            var root = new Node { Name = "root" };
            // A self-cycle: the copy's Next must point to the copy, not to the original.
            root.Next = root;
            root.Children.Add(child);
            // The child is shared by the list and the array, so both must reach one and the same
            // copy.
            root.Pair[0] = child;

            var copy = root.Copy();

            Assert.AreNotSame(root, copy);
            Assert.AreSame(copy, copy.Next);
            Assert.AreNotSame(child, copy.Children[0]);
            Assert.AreEqual("child", copy.Children[0].Name);
            Assert.AreSame(copy.Children[0], copy.Pair[0]);
        }
    }
}
