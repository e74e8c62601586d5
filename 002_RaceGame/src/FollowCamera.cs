/*
 * Loads the camera rig prefab and moves its root to track one player, with the child camera
 * supplying the view offset. InitCamera must be awaited first: it places the rig at the player's
 * road position and gives the child camera a configured entry pose. EnterCamera then tweens from
 * that pose to a fixed local offset. StartFollow registers a LateUpdate callback that dispatches
 * on the mode: road tracking, direct tracking while flying, a locked offset at the end, or
 * spinning in place. SwitchModel changes the mode and never leaves EndRotate.
 */
using System.Threading.Tasks;
using DG.Tweening;
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    /// <summary>
    /// 摄像机组件
    /// </summary>
    internal class FollowCamera
    {
        /// <summary>
        /// Camera on the rig's first child.
        /// </summary>
        public Camera watchCam { get; private set; }

        private GameObject _rootObj;

        private PlayerController _followPlayer;

        private EFollowType _followType;

        private bool _isFollow;

        /// <summary>
        /// Ramps between 0 and driftDelay as the player enters and leaves drift.
        /// </summary>
        private float _delayDistance;

        /// <summary>
        /// Smoothed yaw in degrees. _yawSpeed holds SmoothDampAngle's velocity between frames.
        /// </summary>
        private float _yaw;

        private float _yawSpeed;

        public  EffectHandle effectHandle;

        private Tweener _cameraPosTweener;
        private Tweener _cameraRotTweener;

        private Transform _cameraTrans;

        /// <summary>
        /// Gap between the player and the rig, captured when switching to EndFollow.
        /// </summary>
        private Vector3 _cacheOffset;
        /// <summary>
        /// 初始化摄像机
        /// </summary>
        /// <param name="followPlayer">跟随的玩家</param>
        public async Task InitCamera(PlayerController followPlayer)
        {
            _rootObj = await LTRes.instance.LoadInstance("Assets/_data/prefab/mainCamera.prefab", GlobalUnit.gameManager.rootObj.transform);
            _followPlayer = followPlayer;
            _isFollow = false;
            // Expects the camera to be the rig's first child.
            _cameraTrans = _rootObj.transform.GetChild(0);
            watchCam = _cameraTrans.GetComponent<Camera>();
            watchCam.depthTextureMode = DepthTextureMode.None;
            effectHandle = new EffectHandle(_cameraTrans.gameObject);
            effectHandle.DisableEffect("effect_n2");
            _InitProp();
            _FollowInRoad();
            // The entry pose is set in world space, so the EnterCamera tween starts from here.
            _cameraTrans.transform.position = GlobalUnit.gameConfig.enterCameraPos;
            _cameraTrans.transform.eulerAngles = GlobalUnit.gameConfig.enterCameraRot;
        }


        public void EnterCamera()
        {
            // Tweens to 2.17 up and 3 back in local space, tilting down 25 degrees.
            _cameraTrans.transform.DOLocalMove(new Vector3(0, 2.17f, -3f), GlobalUnit.gameConfig.enterCameraTime).
                SetEase(Ease.OutQuad);
            _cameraTrans.transform.DOLocalRotate(new Vector3(25f, 0, 0),
                GlobalUnit.gameConfig.enterCameraTime);
        }
        /// <summary>
        /// 开始跟随
        /// </summary>
        public void StartFollow()
        {
            _isFollow = true;
            // Resets drift lag and yaw to 0 and the mode to Road, so yaw smoothing restarts from 0
            // degrees.
            _InitProp();
            // Runs after Update each frame. StopFollow removes the same delegate.
            MonoHelper.instance.AddAction(EActionType.LateUpdate, _LateUpdate);
        }

        private void _InitProp()
        {
            _delayDistance = 0;
            _yaw = 0;
            _yawSpeed = 0;
            _followType = EFollowType.Road;
        }
        /// <summary>
        /// 停止跟随
        /// </summary>
        public void StopFollow()
        {
            _isFollow = false;
            MonoHelper.instance.RemoveAction(EActionType.LateUpdate, _LateUpdate);
        }


        public void SwitchModel(EFollowType followType)
        {
            // EndRotate is final: no later switch is accepted.
            if (_followType == EFollowType.EndRotate) return;
            if (_followType == followType) return;
            _followType = followType;
            switch (_followType)
            {
                case EFollowType.EndFollow:
                    // Keeps only yaw, so the rig turns level to the car's heading over one second.
                    var angle = _followPlayer.transform.rotation.eulerAngles;
                    angle.x = 0;
                    angle.z = 0;
                    _rootObj.transform.DORotate(angle, 1f);
                    // The rotation tween does not change this world-space gap, which _EndFollow
                    // then holds fixed.
                    _cacheOffset = _followPlayer.transform.position - _rootObj.transform.position;
                    break;
            }
        }


        private void _LateUpdate()
        {
            if (!_isFollow) return;
            if (_rootObj == null) return;
            if (_followPlayer == null) return;

            switch (_followType)
            {
                case EFollowType.Road:
                    _FollowInRoad();
                    break;
                case EFollowType.Fly:
                    _FollowInFly();
                    break;
                case EFollowType.EndFollow:
                    _EndFollow();
                    break;
                case EFollowType.EndRotate:
                    _EndRotate();
                    break;
            }
        }

        private void _EndRotate()
        {
            // Spins about its own Y at endCameraRotateSpeed degrees per second without moving.
            _rootObj.transform.Rotate(new Vector3(0, Time.deltaTime * GlobalUnit.gameConfig.endCameraRotateSpeed, 0), Space.Self); 
        }

        private void _EndFollow()
        {
            _rootObj.transform.position = _followPlayer.transform.position - _cacheOffset;
        }

        private void _FollowInFly()
        {
            var angle = _followPlayer.transform.eulerAngles;
            
            // Follows the player's position and yaw only, dropping pitch and roll.
            _rootObj.transform.SetPositionAndRotation(_followPlayer.transform.position, Quaternion.Euler(0, angle.y, 0));
        }

        /// <summary>
        /// 在路上跟随
        /// </summary>
        private void _FollowInRoad()
        {
            int index = _followPlayer.moveInfo.searchIndex;

            // Drift lag grows at driftStartSmooth per second, capped at driftDelay, and shrinks at
            // driftEndSmooth per second down to 0.
            if (_followPlayer.isInDraft && _delayDistance < GlobalUnit.gameConfig.driftDelay)
            {
                _delayDistance += GlobalUnit.gameConfig.driftStartSmooth * Time.deltaTime;
                _delayDistance = Mathf.Min(_delayDistance, GlobalUnit.gameConfig.driftDelay);
            }
            else if (!_followPlayer.isInDraft && _delayDistance > 0)
            {
                _delayDistance -= GlobalUnit.gameConfig.driftEndSmooth * Time.deltaTime;
                _delayDistance = Mathf.Max(_delayDistance, 0);
            }

            float relatedDistance = _followPlayer.moveInfo.moveDistance;
            var follow = GlobalUnit.gameManager.roadManager.EvaluatePos(relatedDistance, index);
            var followRot = GlobalUnit.gameManager.roadManager.EvaluateRot(relatedDistance, index);
            var rot = followRot.eulerAngles;
            // Angle smoothing wraps at 360, so a road yaw going from 359 to 1 turns the rig by 2
            // degrees, not 358.
            _yaw = Mathf.SmoothDampAngle(_yaw, rot.y, ref _yawSpeed, GlobalUnit.gameConfig.cameraYSmoothTime);
            rot.y = _yaw;
            // Pitch is dropped so slopes do not tilt the rig, while roll is kept from the road
            // rotation.
            rot.x = 0;
          
            // Shifts the rig along the road's right vector by the car's offset; for example,
            // xOffset -2 puts it 2 units left.
            var cameraOffsetPos = followRot * Vector3.right * _followPlayer.moveInfo.xOffset;

            _rootObj.transform.SetPositionAndRotation(follow + cameraOffsetPos, Quaternion.Euler(rot));
        }
    }
}
