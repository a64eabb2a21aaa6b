using Database;
using UnityEngine;

namespace Assets.Scripts.Mission.Data.Entities.Definitions {
}
