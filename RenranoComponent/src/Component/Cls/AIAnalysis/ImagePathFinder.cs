/*
 * Recursively walks a folder tree and collects the full paths of files whose lowercased extension
 * is in one of two fixed lists, one for images and one for ".md". The two search methods share one
 * shape: filter the current folder's files, then recurse into each subfolder and append its
 * results. The result is depth-first, with a folder's own matches ahead of its subfolders'
 * matches. The two async wrappers contain no await, so they run the search synchronously and
 * return a completed task holding a copy of the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Renrano.Component.Cls.AIAnalysis
{
    // 用于获取指定文件夹及其子文件夹中的所有图片的路径
    public class ImagePathFinder
    {
        // 定义支持的图片扩展名
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        //定义md文件
        private static readonly string[] MdExtensions = { ".md" };

        // 获取文件夹及其所有子文件夹中的所有图片文件的路径
        public List<string> GetAllImagePaths(string folderPath)
        {
            // Each recursion level builds its own list, and the caller appends it with AddRange.
            List<string> imagePaths = new List<string>();

            // Each level catches its own exceptions. If GetFiles fails, for example on a missing
            // or unreadable folder, this level returns an empty list. If GetDirectories fails, it
            // returns only this folder's matches.
            try
            {
                // 获取当前文件夹下的所有文件
                string[] files = Directory.GetFiles(folderPath);
                foreach (string file in files)
                {
                    // 检查文件的扩展名是否为支持的图片格式
                    if (ImageExtensions.Contains(Path.GetExtension(file).ToLower()))
                    {
                        imagePaths.Add(file); // 如果是图片格式，添加到列表中
                    }
                }

                // 获取当前文件夹下的所有子文件夹
                string[] subDirs = Directory.GetDirectories(folderPath);
                // Recursion depth equals folder nesting depth. A failing subfolder is caught
                // inside its own call, so its sibling folders are still searched.
                foreach (string subDir in subDirs)
                {
                    // 递归调用以处理子文件夹，并将图片文件添加到列表中
                    imagePaths.AddRange(GetAllImagePaths(subDir));
                }
            }
            catch (Exception ex)
            {
                // 捕获并输出可能发生的异常
                Console.WriteLine("Error: " + ex.Message);
            }

            return imagePaths; // 返回图片文件的路径列表
        }
        // 获取文件夹及其所有子文件夹中的所有md文件的路径
        public List<string> GetAllMdPaths(string folderPath)
        {
            List<string> imagePaths = new List<string>();

            try
            {
                // 获取当前文件夹下的所有文件
                string[] files = Directory.GetFiles(folderPath);
                foreach (string file in files)
                {
                    // 检查文件的扩展名是否为支持的md格式
                    if (MdExtensions.Contains(Path.GetExtension(file).ToLower()))
                    {
                        imagePaths.Add(file); // 如果是md格式，添加到列表中
                    }
                }

                // 获取当前文件夹下的所有子文件夹
                string[] subDirs = Directory.GetDirectories(folderPath);
                foreach (string subDir in subDirs)
                {
                    // 递归调用以处理子文件夹，并将md文件添加到列表中
                    imagePaths.AddRange(GetAllMdPaths(subDir));
                }
            }
            catch (Exception ex)
            {
                // 捕获并输出可能发生的异常
                Console.WriteLine("Error: " + ex.Message);
            }

            return imagePaths; // 返回md文件的路径列表
        }

        // 异步方法用于获取所有图片文件的路径
        public async Task<List<string>> PrintAllImagePathsAsync(string folderPath)
        {
            // The full search finishes here, synchronously, before any task is returned.
            List<string> imagePaths = GetAllImagePaths(folderPath); // 获取所有图片文件的路径
            List<string> strings = new List<string>();
            foreach (string imagePath in imagePaths)
            {
                strings.Add(imagePath);
            }
            return strings;
        }

        // 异步方法用于获取所有md文件的路径
        public async Task<List<string>> PrintAllMdPathsAsync(string folderPath)
        {
            // Same as the image wrapper, but it uses the ".md" search.
            List<string> imagePaths = GetAllMdPaths(folderPath); // 获取所有md文件的路径
            List<string> strings = new List<string>();
            foreach (string imagePath in imagePaths)
            {
                strings.Add(imagePath);
            }
            return strings;
        }
    }
}
