/*
 * Defines an abstract rubber-band helper tied to one Entity, where derived classes supply Show and
 * Hide. The base class runs the standard dispose pattern. An explicit Dispose calls Hide once and
 * then drops the entity reference, while the finalizer path skips both.
 */
using System;
using TelleZo;

namespace Apex.Views.DrawingTools
{
	/// <summary>
	/// Абстрактный класс, описывающий 'резиночек'.
	/// Если в реализующих объектах не было переопределен метод Dispose.
	/// Тогда метод Dispose метода Dispose 
	/// вызывающий метод захвата памяти объекту
	/// вызовет метод Hide.
	/// </summary>
	public abstract class Rubbering : IDisposable
	{
		#region Поля

		/// <summary>
		/// Объект, над которым производится раздисление
		/// </summary>
		protected Entity m_ent;
		/// <summary>
		/// Состояние видимости
		/// </summary>
		protected bool m_visible;

		#endregion

		#region Методы

		/// <summary>
		/// Метод, отображающий резиночек
		/// </summary>
		public abstract void Show();
		/// <summary>
		/// Метод, скрывающий резиночек
		/// </summary>
		public abstract void Hide();

		#endregion

		#region Конструкторы, деструкторы, и т.п.

		/// <summary>
		/// конструктор класса
		/// </summary>
		/// <param name="ent">Объект</param>
		public Rubbering(Entity ent)
		{
			// The entity is stored without any check, so a null entity only matters once a derived
			// class uses m_ent.
			m_ent = ent;
		}

		/// <summary>
		/// деструктор класса
		/// </summary>
		~Rubbering()
		{
			// Passing false makes the base version skip Hide and the entity, which may already
			// have been collected when the finalizer runs.
			Dispose(false);
		}

		/// <summary>
		/// метод очистки ресурсов связанных с объектом
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The band has already been hidden, so the finalizer has nothing left to do and is
			// switched off.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// метод очистки ресурсов связанных с объектом
		/// </summary>
		/// <param name="Disposing">True - если надо очистить все ресурсы, иначе False</param>
		protected virtual void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				// Hide must run while m_ent is still set, because the next line clears it.
				Hide();
				m_ent = null;
			}
		}
		#endregion

		#region Свойства

		/// <summary>
		/// Видимость резиночка
		/// </summary>
		public bool Visible
		{
			// The base class never assigns m_visible, so this value reflects only what derived
			// classes store in it.
			get { return m_visible; }
		}

		#endregion
	}
}
