/*
 * Skill payloads that carry an entity id, plus a variant that also carries a projectile. Equality
 * and hashing depend on those values, so two separately built payloads holding the same data
 * compare equal.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
   public class EntityIdSkillPayload : ISkillPayload, IEntityIdSkillPayload, System.IEquatable<ISkillPayload>
   {
      public EntityIdSkillPayload( EntityId _id )
      {
         Id = _id;
      }

      public EntityId Id { get; private set; }

      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }

      public override bool Equals(object obj)
      {
         ISkillPayload other = obj as ISkillPayload;
         if (other == null)
         {
            return false;
         }

         return Equals(other);
      }

      /// <summary>
      /// Requires the same runtime type, so an id-only payload never equals a projectile payload
      /// with the same Id when compared from this side.
      /// </summary>
      public virtual bool Equals(ISkillPayload _other)
      {
         var casted = _other as EntityIdSkillPayload;
         // Matches a payload of exactly the same type with the same Id.
         return casted != null && casted.GetType() == GetType() && Id == casted.Id;
      }
   }

   public class EntityIdProjectileSkillPayload : EntityIdSkillPayload, IEntityIdProjectileSkillPayload
   {
      public EntityIdProjectileSkillPayload(EntityId _id, Projectile _projectile)
         : base(_id)
      {
         Projectile = _projectile;
      }

      /// <summary>
      /// Takes only the Id from the source payload; the projectile comes from the second argument.
      /// </summary>
      public EntityIdProjectileSkillPayload(EntityIdSkillPayload _sourcePayload, Projectile _projectile)
         : base(_sourcePayload.Id)
      {
         Projectile = _projectile;
      }

      public Projectile Projectile { get; private set; }

      public override int GetHashCode()
      {
         // Combines both values, so payloads with the same Id but different projectiles usually
         // get different hashes.
         return Id.GetHashCode() + Projectile.GetHashCode();
      }

      public override bool Equals(ISkillPayload _other)
      {
         var casted = _other as EntityIdProjectileSkillPayload;
         return casted != null && Id == casted.Id && Projectile == casted.Projectile;
      }
   }
}
