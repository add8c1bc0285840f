/*
 * Loads sprites from http URLs in coroutines, optionally through a disk cache under
 * persistentDataPath and an in-memory dictionary. MemoryCacheSprite checks the dictionary and
 * otherwise calls GetSprite, which runs FetchSpriteFromUrl. That coroutine tries the cached file,
 * falls back to a download, passes the sprite to the callback and then writes the texture to disk.
 * On a rejected URL or a failed download the callback is never called.
 */
using H.Framework.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common.Utils
{
    public class CachedSpritesController : Singleton<CachedSpritesController>
    {
        Dictionary<string, Sprite> quickAccessSprites = new Dictionary<string, Sprite>();

        public void GetSprite(string url, UnityAction<Sprite> onSpriteFetched, bool useCache)
        {
            StartCoroutine(FetchSpriteFromUrl(url, onSpriteFetched, useCache));
        }

        /// <summary>
        /// A stored entry that is null, such as a destroyed sprite, also reports false.
        /// </summary>
        public bool TryGetMemoryCacheSprite(string url, out Sprite sprite)
        {
            if (quickAccessSprites.ContainsKey(url))
                sprite = quickAccessSprites[url];
            else
                sprite = null;

            return sprite != null;
        }

        /// <summary>
        /// Same as 'GetSprite' method, however stores sprite in temporary memory for immidiate access
        /// </summary>
        public void MemoryCacheSprite(string url, UnityAction<Sprite> onSpriteFetched = null)
        {
            if (quickAccessSprites.ContainsKey(url))
            {
                if (onSpriteFetched != null)
                    onSpriteFetched(quickAccessSprites[url]);
            }
            else
            {
                // Two calls for the same url before the first fetch ends each start a download,
                // and the later result overwrites the entry.
                GetSprite(url, sprite =>
                {
                    quickAccessSprites[url] = sprite;

                    if (onSpriteFetched != null)
                        onSpriteFetched(sprite);

                }, true);
            }
        }

        private IEnumerator FetchSpriteFromUrl(string url, UnityAction<Sprite> onSpriteFetched, bool useCache)
        {
            // Only strings beginning with http get past this check; anything else is logged and
            // ends the coroutine.
            if (!url.StartsWith("http") && !url.StartsWith("https"))
            {
                Debug.LogWarning("Wrong sprite url: " + url);
                yield break;
            }

            // Without caching, filePath is just the url and is never used for file access.
            var filePath = useCache ? PrepareLocalPath(url) : url;

            //try to load locally
            if (useCache && System.IO.File.Exists(filePath))
            {
                var localDownloadingProcess = new WWW("file://" + filePath);
                yield return localDownloadingProcess;

                // A cached file that fails to load falls through to the network download below.
                if (string.IsNullOrEmpty(localDownloadingProcess.error) && localDownloadingProcess.texture != null)
                {
                    var sprLocal = CreateSpriteFromTexture(localDownloadingProcess.texture);
                    onSpriteFetched(sprLocal);
                    yield break;
                }
            }

            //download from server
            var downloadingProcess = new WWW(url);
            yield return downloadingProcess;

            if (string.IsNullOrEmpty(downloadingProcess.error) && downloadingProcess.texture != null)
            {
                var sprServer = CreateSpriteFromTexture(downloadingProcess.texture);
                // The callback runs before the texture is written to disk.
                onSpriteFetched(sprServer);

                // Store in cache
                if (useCache)
                    SaveTextureInLocalData(downloadingProcess.texture, filePath);
            }
        }

        private string PrepareLocalPath(string url)
        {
            string filename = url.Replace("https", string.Empty).Replace("http", string.Empty).Replace(":", string.Empty).Replace("//", string.Empty);

            // Removes the "?width=x&height=y" from url in order to generate always the same filename based on url domain
            int size_descriptors_start_index = filename.LastIndexOf("?");
            // A question mark at index 0 is kept, since only a positive index is cut.
            if (size_descriptors_start_index > 0)
                filename = filename.Substring(0, size_descriptors_start_index);

            filename = Application.persistentDataPath + "/DorraniaCache/" + filename;
            return filename;
        }

        private Sprite CreateSpriteFromTexture(Texture2D texture)
        {
            // Uses the whole texture with a centred pivot.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        private void SaveTextureInLocalData(Texture2D texture, string path)
        {
            //ensure directories are created

            var splittedPath = path.Split('/');
            // Builds each directory prefix in turn and skips the last segment, which is the file
            // name.
            string currentPath = splittedPath[0];
            for (int i = 1; i < splittedPath.Length - 1; i++)
            {
                currentPath += "/" + splittedPath[i];

                if (!System.IO.Directory.Exists(currentPath))
                    System.IO.Directory.CreateDirectory(currentPath);
            }

            //save file
            byte[] bytes;
            // Picks the encoder from the path text: .jpg or jpeg anywhere in it gives JPG;
            // anything else gives PNG, including paths without an extension.
            if (path.Contains(".jpg") || path.Contains("jpeg"))
                bytes = texture.EncodeToJPG();
            else
                bytes = texture.EncodeToPNG();

            System.IO.File.WriteAllBytes(path, bytes);
        }
    }
}
