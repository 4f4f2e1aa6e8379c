using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Linq;
using SchoolSTEDAL.STEEntities;

namespace SchoolSTEDAL
{
    /// <summary>
    /// The service side of the self-tracking entities: reads them for a client and saves the
    /// graphs a client sends back by the state each entity has tracked.
    /// </summary>
    public class SchoolDBEntities : ObjectContext
    {
        private ObjectSet<Student> _students;
        private ObjectSet<Standard> _standards;

        public SchoolDBEntities() : base("name=SchoolDBEntities", "SchoolDBEntities")
        {
            ContextOptions.LazyLoadingEnabled = false;
        }

        public ObjectSet<Student> Students
        {
            get { return _students ?? (_students = CreateObjectSet<Student>("Students")); }
        }

        public ObjectSet<Standard> Standards
        {
            get { return _standards ?? (_standards = CreateObjectSet<Standard>("Standards")); }
        }

        /// <summary>
        /// Leaves what this context has read Unchanged with tracking on. Called once a read is
        /// complete, so that the context's own fixup of the graph is not recorded as changes.
        /// </summary>
        public void StartTracking()
        {
            foreach (var entry in ObjectStateManager.GetObjectStateEntries(EntityState.Unchanged).Where(e => !e.IsRelationship))
            {
                var entity = (IObjectWithChangeTracker)entry.Entity;
                entity.StartTracking();
                entity.ChangeTracker.State = ObjectState.Unchanged;
            }
        }

        /// <summary>
        /// Takes in a graph received from a client: Added entities are inserted, Modified updated,
        /// Deleted deleted and Unchanged only attached; the recorded additions to and removals from
        /// many-to-many collections become link rows to insert or delete.
        /// </summary>
        public void ApplyChanges(IObjectWithChangeTracker root)
        {
            var graph = new List<IObjectWithChangeTracker>();
            Collect(root, graph);
            // The records are read before the context's fixup changes the collections.
            var added = Links(graph, t => t.ObjectsAddedToCollectionProperties);
            var removed = Links(graph, t => t.ObjectsRemovedFromCollectionProperties);

            foreach (var entity in graph)
            {
                ObjectStateEntry entry;
                if (!ObjectStateManager.TryGetObjectStateEntry(entity, out entry))
                {
                    if (entity.ChangeTracker.State == ObjectState.Added)
                    {
                        AddObject(EntitySetName(entity), entity);
                    }
                    else
                    {
                        AttachTo(EntitySetName(entity), entity);
                    }
                }
            }
            foreach (var link in added)
            {
                ObjectStateManager.ChangeRelationshipState(link[0], link[2], (string)link[1], EntityState.Added);
            }
            foreach (var link in removed)
            {
                ObjectStateManager.ChangeRelationshipState(link[0], link[2], (string)link[1], EntityState.Deleted);
            }
            foreach (var entity in graph)
            {
                ObjectStateManager.ChangeObjectState(entity, EntityStateOf(entity.ChangeTracker.State));
            }
        }

        private static EntityState EntityStateOf(ObjectState state)
        {
            switch (state)
            {
                case ObjectState.Added: return EntityState.Added;
                case ObjectState.Modified: return EntityState.Modified;
                case ObjectState.Deleted: return EntityState.Deleted;
                default: return EntityState.Unchanged;
            }
        }

        private string EntitySetName(object entity)
        {
            return MetadataWorkspace.GetEntityContainer(DefaultContainerName, DataSpace.CSpace).BaseEntitySets
                .First(s => s.ElementType.Name == entity.GetType().Name).Name;
        }

        /// <summary>
        /// Every entity reachable from the root: through navigation properties, and through what
        /// the trackers hold of original references and of items taken out of collections.
        /// </summary>
        private static void Collect(object item, List<IObjectWithChangeTracker> graph)
        {
            var entity = item as IObjectWithChangeTracker;
            if (entity == null || graph.Contains(entity))
            {
                return;
            }
            graph.Add(entity);
            var related = new List<object>(entity.ChangeTracker.OriginalValues.Values);
            related.AddRange(entity.ChangeTracker.ObjectsRemovedFromCollectionProperties.Values.SelectMany(v => v));
            foreach (var property in entity.GetType().GetProperties().Where(p => p.Name != "ChangeTracker"))
            {
                object value = property.GetValue(entity, null);
                if (value is IEnumerable && !(value is string))
                {
                    related.AddRange(((IEnumerable)value).Cast<object>());
                }
                else
                {
                    related.Add(value);
                }
            }
            related.ForEach(r => Collect(r, graph));
        }

        /// <summary>
        /// The recorded collection changes that are links of a many-to-many relationship, each as
        /// (entity, navigation property, related entity).
        /// </summary>
        private List<object[]> Links(List<IObjectWithChangeTracker> graph, System.Func<ObjectChangeTracker, Dictionary<string, List<object>>> records)
        {
            var links = new List<object[]>();
            foreach (var entity in graph)
            {
                var type = MetadataWorkspace.GetItem<EntityType>("SchoolDBModel." + entity.GetType().Name, DataSpace.CSpace);
                foreach (var record in records(entity.ChangeTracker))
                {
                    var navigation = type.NavigationProperties[record.Key];
                    if (navigation.FromEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many
                        && navigation.ToEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many)
                    {
                        links.AddRange(record.Value.Select(related => new object[] { entity, record.Key, related }));
                    }
                }
            }
            return links;
        }
    }
}
