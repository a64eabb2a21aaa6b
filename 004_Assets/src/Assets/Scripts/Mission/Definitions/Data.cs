/*
 * Provides the base type for database-backed definitions and its read-only interface. At
 * construction a definition can register with DefinitionManager to get an Id. Definitions sort
 * with the default template entry first. Subclasses get two empty initialization passes to
 * override and can name a template definition to inherit from.
 */
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    using System;

    public static class Data
    {
        public interface IDefinition
        {
            int Id { get; }
            global::Database.GameID GameID { get; }
            Type InstanceType { get; }
            string Name { get; }
        }

        /// <summary>
        /// The entry with this name is the default template, and CompareTo places it before all
        /// others.
        /// </summary>
        public const string DefaultTemplateTypeName = "__DefaultTemplate";

        public abstract class Definition : global::Database.DBEntry, IDefinition
        {
            /// <summary>
            /// Keeps the value 0 when the single-argument constructor is used, and is -1 when
            /// registration was skipped.
            /// </summary>
            private readonly int m_Id;

            protected Definition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
                : base(_assetBundleInfo)
            {

            }

            protected Definition(AssetBundleData.AssetBundleInfo _assetBundleInfo, bool _addToDefinitionManager)
                : base(_assetBundleInfo)
            {
                m_Id = CreateId(_addToDefinitionManager);
            }

            protected Definition(AssetBundleData.AssetBundleInfo _assetBundleInfo, bool _addToDefinitionManager, Definition _definition)
                : base(_assetBundleInfo, _definition)
            {
                m_Id = CreateId(_addToDefinitionManager);
            }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
            }

            /// <summary>
            /// Order of checks: the same reference gives 0; a template this gives -1; a template
            /// other gives 1; anything else falls back to the base order. If two distinct entries
            /// both carry the template name, each reports itself as smaller.
            /// </summary>
            public override int CompareTo(global::Database.DBEntry _other)
            {
                if (ReferenceEquals(this, _other))
                {
                    return 0;
                }

                if (Name == DefaultTemplateTypeName)
                {
                    return -1;
                }
                if (_other.Name == DefaultTemplateTypeName)
                {
                    return 1;
                }

                return base.CompareTo(_other);
            }

            public virtual void InitializePass1()
            {

            }

            public virtual void InitializePass2()
            {

            }

            public int Id
            {
                get
                {
                    return m_Id;
                }
            }

            public abstract Type InstanceType { get; }

            /// <summary>
            /// Null means the definition has no template; subclasses override this to supply one.
            /// </summary>
            protected virtual Definition DefaultTemplateDefinition
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Gives null when there is no template, or when this definition is itself the template
            /// (same GameID), so a template never inherits from itself.
            /// </summary>
            protected Definition TemplateDefinition
            {
                get
                {
                    Definition templateDefinition = DefaultTemplateDefinition;
                    if (templateDefinition == null)
                        return null;

                    if (GameID == templateDefinition.GameID)
                        return null;

                    return templateDefinition;
                }
            }

            /// <summary>
            /// Gives -1 when _add is false or DefinitionManager does not exist; otherwise the Id
            /// comes from RegisterDefinition.
            /// </summary>
            protected int CreateId(bool _add)
            {
                if (_add && DefinitionManager.IsAvailable)
                    return DefinitionManager.Instance.RegisterDefinition(this);

                return -1;
            }

            #region IDefinition
            /// <summary>
            /// The interface members return the GameID and Name inherited from DBEntry.
            /// </summary>
            global::Database.GameID IDefinition.GameID
            {
                get
                {
                    return GameID;
                }
            }

            string IDefinition.Name
            {
                get
                {
                    return Name;
                }
            }
            #endregion
        }
    }
}
