/*
 * Runs a car display stand that renders into a UI RawImage. SetTarget creates a render texture
 * sized to the image and points the stand's camera at it. LoadCar loads the car's model and wheel
 * prefabs, replaces whatever is under carParent, and mounts a wheel under each of four named
 * nodes. Update keeps turning the stand, and SwitchUp and SwitchDown fire one-frame animator
 * triggers.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AlnoLor;

namespace RaceGame
{
    /// <summary>
    /// 皮肤展示组件
    /// </summary>
    internal class SkinDisplayCmp : MonoBehaviour
    {

        public        Transform carParent;
        public        Camera    watchCamera;
        public     TextMeshPro text_level;
        private    CarConfig   _currentCar = null;
        public     Animator    _animator;
        public     EffectHandle effectHandle;
        /// <summary>
        /// Accumulated yaw in degrees, decreasing every frame.
        /// </summary>
        private    float        _currentYaw;


        private void Awake()
        {
            _animator = GetComponent<Animator>();
            effectHandle = new EffectHandle(this.gameObject);
            _currentYaw = 0;
        }

        public void SetTarget(RawImage rawImg)
        {
            var sizeTemp = rawImg.rectTransform.sizeDelta;
            // Width and height are the rect's sizeDelta truncated to int, with a 32-bit depth
            // buffer.
            RenderTexture renderTexture = new RenderTexture((int) sizeTemp.x, (int) sizeTemp.y, 32);
            rawImg.texture = renderTexture;
            watchCamera.targetTexture = renderTexture;
        }

        /// <summary>
        /// 加载车子
        /// </summary>
        /// <param name="carConfig"></param>
        public async Task LoadCar(CarConfig carConfig)
        {
            // Compares by reference, so selecting the same config again skips the reload.
            if (_currentCar == carConfig) return;
            // Set before awaiting, so a repeat call for the same car during loading returns early.
            _currentCar = carConfig;
            //车子模型要先加载
            var carPrefab = await LTRes.instance.LoadData<GameObject>(_currentCar.model_path);
            var wheel = await LTRes.instance.LoadData<GameObject>(carConfig.wheel_path);
            if (carPrefab == null || wheel == null)
            {
                LTDebug.LogError("车子或轮胎资源不存在:{0} {1}", carConfig.model_path, carConfig.wheel_path);
                //下次选中该车时重新加载
                _currentCar = null;
                return;
            }
            //隐藏特效
            var effModels = carPrefab.GetComponentsInChildren<EffectTag>();
            foreach (var item in effModels)
            {
                item.gameObject.SetActiveEx(false);
            }
            // Removes the previously displayed car.
            carParent.ClearChild();
            var ins = carPrefab.NewInstance(carParent);
            // Lifts the car by its floor_height.
            ins.transform.localPosition = new Vector3(0, carConfig.floor_height, 0);
            ins.transform.localScale = Vector3.one;
            ins.transform.localRotation = Quaternion.identity;
            _LoadWheel("wheel_lf",  ins, wheel);
            _LoadWheel("wheel_rf", ins, wheel);
            _LoadWheel("wheel_lb", ins, wheel);
            _LoadWheel("wheel_rb", ins, wheel);
            //设置为镜头可见
            ins.SetLayerEx(LayerDefine.Display);
        }

        /// <summary>
        /// Returns the wheel node, or null after logging when the path is missing. The new wheel
        /// sits at the node's local origin.
        /// </summary>
        private Transform _LoadWheel(string parentPath, GameObject carObj, GameObject wheelObj)
        {
            var wheelParent = carObj.transform.Find(parentPath);
            if (wheelParent == null)
            {
                LTDebug.LogError("该模型{0}下无指定路径{1}", carObj.name, parentPath);
                return wheelParent;
            }

            var ins = wheelObj.NewInstance(wheelParent);
            ins.transform.localPosition = Vector3.zero;
            ins.transform.localRotation = Quaternion.Euler(0, 0, 0);
            return wheelParent;
        }

        public async void SwitchUp()
        {
            _animator.SetTrigger("SwitchUp");
            // Resetting after one frame drops a trigger the animator has not consumed, so it
            // cannot fire later.
            await Awaiters.NextFrame;
            _animator.ResetTrigger("SwitchUp");
        }

        public async void SwitchDown()
        {
            _animator.SetTrigger("SwitchDown");
            await Awaiters.NextFrame;
            _animator.ResetTrigger("SwitchDown");
        }

        /// <summary>
        /// 旋转展示台
        /// </summary>
        private void Update()
        {
            // Turns carParent's parent, not carParent. For example, a speed of 30 gives -30
            // degrees after one second.
            _currentYaw -= GlobalUnit.gameConfig.displayRotateSpeed * Time.deltaTime;
            carParent.parent.transform.eulerAngles = new Vector3(0, _currentYaw, 0);
        }
    }
}
