/*
 * Loads a sprite asynchronously by path and assigns it to a UI Image, logging an error with the
 * path when loading returns null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlnoLor.UI
{
    public static class ImageEx
    {
        public static void AsyncSet(this Image img, string imgPath)
        {
            _SetHelper(img, imgPath);
        }
        /// <summary>
        /// Being async void, this returns to AsyncSet before loading ends, so the caller cannot
        /// await it or catch its exceptions.
        /// </summary>
        static async void _SetHelper(Image img, string imgPath)
        {
            Sprite reslut = await LTRes.instance.LoadData<Sprite>(imgPath);
            if (reslut != null)
            {
                img.sprite = reslut;
            }
            else
            {
                LTDebug.LogError("无法加载sprite:{0}",imgPath);
            }
        }
    }
}
