using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace StockFiler_MVVM.Views.Behaviors
{
    /// <summary>
    /// WPF の VisualTreeHelper クラスを拡張するクラス
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// 素の VisualTreeHelper クラスだと children を取得する時に冗長なコードを書かなければならない。
        /// そこで、DependencyObject オブジェクト拡張としてメソッドを追加し、それを回避する
        /// </summary>
        /// <param name="obj">親要素</param>
        /// <returns>子要素</returns>
        public static IEnumerable<DependencyObject> Children(this DependencyObject obj)
        {
            // As this is an iterator, the null check runs on first enumeration, not when the
            // method is called.
            if (null == obj)
                throw new ArgumentNullException("obj");

            int count = VisualTreeHelper.GetChildrenCount(obj);
            if (count == 0)
                yield break;

            for (int i = 0; i < count; ++i)
            {
                DependencyObject depObj = VisualTreeHelper.GetChild(obj, i);
                // Null children are skipped so callers never receive null.
                if (null != depObj)
                    yield return depObj;
            }
        }

        /// <summary>
        /// ビジュアルツリー上にある子以降のすべてのオブジェクトを取得する
        /// </summary>
        /// <param name="obj">親要素</param>
        /// <returns>子要素</returns>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject obj)
        {
            if (null == obj)
                throw new ArgumentNullException("obj");

            // Depth first, each child before its own descendants. For a Grid holding a Border with
            // a TextBlock, the order is Border, TextBlock, then the Grid's next child.
            foreach (var item in Children(obj))
            {
                yield return item;

                foreach (var child in item.Descendants())
                    yield return child;
            }
        }

        /// <summary>
        /// 素の VisualTreeHelper クラスだと children を取得する時に冗長なコードを書かなければならない。
        /// そこで、DependencyObject オブジェクト拡張としてメソッドを追加し、それを回避する。
        /// 同時に特定の型のみ持ってくる
        /// </summary>
        /// <typeparam name="T">取得する型</typeparam>
        /// <param name="obj">親要素</param>
        /// <returns>子要素</returns>
        public static IEnumerable<T> Children<T>(this DependencyObject obj) where T : DependencyObject
        {
            // Only direct children are checked; other types are dropped, not searched beneath.
            return Children(obj).OfType<T>();
        }

        /// <summary>
        /// ビジュアルツリー上にある子以降のすべてのオブジェクトを取得する。
        /// 同時に特定の型のみ持ってくる。
        /// </summary>
        /// <typeparam name="T">取得する型</typeparam>
        /// <param name="obj">親要素</param>
        /// <returns>子要素</returns>
        public static IEnumerable<T> Descendants<T>(this DependencyObject obj) where T : DependencyObject
        {
            // The whole subtree is walked, so a T nested inside another T is returned as well.
            return Descendants(obj).OfType<T>();
        }
    }
}
