// Stand-in for the tank kit's player side (HWRWeaponSystem TankController, TankCamera, TankHUD, MouseLock): the controlled tank, a following camera with two views, the pause menu flag, written from the calls in src/.
using UnityEngine;

namespace HWRWeaponSystem
{
    // Holds the player's tank. When the scene names none, it is the tank already in the scene that
    // no spawner made, or, in a placeholder scene, the sibling object whose name ends in "Tank".
    public class TankController : MonoBehaviour
    {
        Tank target;
        bool gameIsOver;

        public Tank TargetTank
        {
            get
            {
                if (target == null && !destroyed) TargetTank = FindTarget();
                return target;
            }
            set
            {
                target = value;
                if (target == null) return;
                target.PlayerControlled = true;
                target.Frozen = gameIsOver;
                Tank.PlayerTeam = target.Team;
            }
        }

        Tank FindTarget()
        {
            foreach (Tank t in transform.root.GetComponentsInChildren<Tank>(true))
                if (!t.AI) return t;
            if (!gameObject.PlaceholderTree || transform.parent == null) return null;
            foreach (Transform sibling in transform.parent)
                if (sibling != transform && sibling.name.EndsWith("Tank")) return sibling.gameObject.GetComponent<Tank>();
            return null;
        }

        public TankCamera GetTankCamera()
        {
            return (TankCamera)gameObject.GetComponentNoCreate(typeof(TankCamera)) ?? gameObject.AddComponent<TankCamera>();
        }

        public void SetGameIsOver(bool isOver)
        {
            gameIsOver = isOver;
            if (target != null) target.Frozen = isOver;
        }
    }

    // Follows the controller's tank along its turret's facing: from behind and above, or, after
    // SwitchCameras, from the turret. It stops following once the game is over.
    public class TankCamera : MonoBehaviour
    {
        public Vector3 BehindOffset = new Vector3(0f, 4f, -10f);
        public Vector3 TurretOffset = new Vector3(0f, 2.5f, 0.5f);
        bool turretView;
        bool gameIsOver;

        public void SwitchCameras()
        {
            turretView = !turretView;
        }

        public void SetGameIsOver(bool isOver)
        {
            gameIsOver = isOver;
        }

        void LateUpdate()
        {
            if (gameIsOver) return;
            var controller = (TankController)gameObject.GetComponentNoCreate(typeof(TankController));
            Tank tank = controller != null ? controller.TargetTank : null;
            if (tank == null) return;
            Quaternion look = Quaternion.LookRotation(tank.AimDirection);
            transform.position = tank.transform.position + look * (turretView ? TurretOffset : BehindOffset);
            transform.rotation = look;
        }
    }

    public class TankHUD : MonoBehaviour
    {
        public bool MenuShown { get; private set; }

        public void ShowMenu(bool show)
        {
            MenuShown = show;
        }
    }

    public static class MouseLock
    {
        public static bool MouseLocked;
    }
}
