/*
 * Finds, for a target geometry, the geometries on the tree paths that lead to it, across all
 * entities reached by a preorder walk from a root entity. The nested enumerator walks entities in
 * preorder and, for each one, walks that entity's Geometry tree in preorder. Each time a node
 * equals the target, it takes that walk's CurrentPath and yields the IGeometry elements of the
 * path after index 0. A target met several times yields one path per match.
 */
using System;
using System.Collections;
using TelleZo;

namespace Apex.Collections
{
    public class ContainingGeometries : System.Collections.IEnumerable
    {
        private Entity m_rootEntity;

        private IGeometry m_geo;

        public ContainingGeometries(Entity RootEntity, IGeometry TargetGeometry)
        {
            m_rootEntity = RootEntity;
            m_geo = TargetGeometry;
        }

        public IEnumerator GetEnumerator()
        {
            // Each call builds an independent enumerator, and that enumerator searches for its
            // first match as soon as it is constructed.
            return new CGEnumerator(this);
        }

        private class CGEnumerator : IEnumerator
        {
            private PreorderEnumerator m_enumerator;

            private PreorderEnumerator m_preOrderGeometrySet;

            private ContainingGeometries m_outer;

            private object m_obj;

            private System.Collections.IList m_currentPath;

            private int m_currentLevel = 0;

            public CGEnumerator(ContainingGeometries Outer)
            {
                m_outer = Outer;
                m_enumerator = new PreorderCollection(m_outer.m_rootEntity).GetEnumerator();
                // The search runs eagerly, so a null path here means the target occurs nowhere and
                // MoveNext returns false straight away.
                m_currentPath = FindNext();
            }
            public void Reset()
            {
                m_enumerator.Reset();
            }
            public object Current
            {
                get
                {
                    // Stays null until a MoveNext call succeeds.
                    return m_obj;
                }
            }
            public bool MoveNext()
            {
                if (m_currentPath == null)
                {
                    return false;
                }

                while (true)
                {
                    // FindNext resets the level to 0 and it is pre-incremented here, so index 0 of
                    // every path is never yielded; once a path runs out, the next match's path is
                    // fetched.
                    while (++m_currentLevel >= m_currentPath.Count)
                    {
                        m_currentPath = FindNext();
                        if (m_currentPath == null) return false;
                    }
                    // Path elements that are not IGeometry are skipped, not returned.
                    if ((m_obj = m_currentPath[m_currentLevel]) is IGeometry)
                    {
                        return true;
                    }
                }
            }
            private System.Collections.IList FindNext()
            {
                while (true)
                {
                    if (m_preOrderGeometrySet == null)
                    {
                        if (!m_enumerator.MoveNext()) return null;
                        // This cast needs every item yielded by the preorder collection to be an
                        // Entity.
                        m_preOrderGeometrySet =
                            new PreorderEnumerator(((Entity)m_enumerator.Current).Geometry);
                    }
                    if (m_preOrderGeometrySet.MoveNext())
                    {
                        // The inner enumerator is kept on a match, so the next FindNext call
                        // resumes just after this node in the same geometry tree.
                        if (m_preOrderGeometrySet.Current == m_outer.m_geo)
                        {
                            m_currentLevel = 0;
                            return m_preOrderGeometrySet.CurrentPath;
                        }
                    }
                    else
                    {
                        // Once this entity's geometry tree is exhausted, clearing the inner
                        // enumerator makes the next loop advance to the next entity.
                        m_preOrderGeometrySet = null;
                    }
                }
            }
        }
    }
}
