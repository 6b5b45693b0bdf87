/*
 * Exposes control points 312 to 417 of the MeshDeformation effect's EffectImpl as 106 Vector2
 * properties, one for each index in that range with none skipped. Each property carries a
 * CustomEffectProperty attribute whose id equals the number in its own name and in the constants
 * member it wraps, so id 312 maps to P312 and id 417 maps to P417. A read returns the stored
 * vector. A write first replaces the stored vector and then calls UpdateConstants. Writing
 * different points touches different members, so the stored values end up the same whatever order
 * they are written in, but each write makes its own UpdateConstants call.
 */
using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;


internal partial class MeshDeformation : D2D1CustomShaderEffectBase
{
	partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
	{
		/// <summary>
		/// Id 312 opens the block of ids in this part, and the ids rise by exactly one per property
		/// down to 417. So any property's id is 312 plus its position counted from zero:
		/// ControlPoint320 sits at position 8, and 312 + 8 = 320.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 312)]
		public Vector2 ControlPoint312
		{
			// Vector2 is a struct, so this getter hands back a copy. A statement such as
			// ControlPoint312.X = 1 does not compile. To change one coordinate, read the vector,
			// edit the copy, and assign the whole vector back through the setter.
			get { return constants.P312; }
			// The field is written before UpdateConstants runs, so anything that call reads from
			// constants already holds the new vector. With the two statements swapped, it would
			// see the previous value of P312.
			set { constants.P312 = value; UpdateConstants(); }
		}

		/// <summary>
		/// PropertyType.Vector2 in the attribute matches the C# type of the property, Vector2.
		/// Every attribute in this block pairs that same type with a distinct id.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 313)]
		public Vector2 ControlPoint313
		{
			get { return constants.P313; }
			set { constants.P313 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 314)]
		public Vector2 ControlPoint314
		{
			get { return constants.P314; }
			// No check is made on the incoming value. Any Vector2, including one with NaN or
			// infinite components, is stored exactly as given, and UpdateConstants is then called.
			set { constants.P314 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 315)]
		public Vector2 ControlPoint315
		{
			get { return constants.P315; }
			set { constants.P315 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 316)]
		public Vector2 ControlPoint316
		{
			get { return constants.P316; }
			// There is no equality test before storing. Assigning the vector already held still
			// calls UpdateConstants, so setting N points one at a time always costs N calls,
			// changed or not.
			set { constants.P316 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 317)]
		public Vector2 ControlPoint317
		{
			get { return constants.P317; }
			set { constants.P317 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 318)]
		public Vector2 ControlPoint318
		{
			get { return constants.P318; }
			set { constants.P318 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 319)]
		public Vector2 ControlPoint319
		{
			// The getter only returns the stored member and calls nothing. Reading any number of
			// points, even all 106 here, never triggers UpdateConstants.
			get { return constants.P319; }
			set { constants.P319 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 320)]
		public Vector2 ControlPoint320
		{
			get { return constants.P320; }
			set { constants.P320 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 321)]
		public Vector2 ControlPoint321
		{
			get { return constants.P321; }
			set { constants.P321 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 322)]
		public Vector2 ControlPoint322
		{
			get { return constants.P322; }
			set { constants.P322 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 323)]
		public Vector2 ControlPoint323
		{
			get { return constants.P323; }
			set { constants.P323 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 324)]
		public Vector2 ControlPoint324
		{
			get { return constants.P324; }
			// A property write changes only its own member of constants. Assigning ControlPoint324
			// leaves P323 and P325 exactly as they were.
			set { constants.P324 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 325)]
		public Vector2 ControlPoint325
		{
			get { return constants.P325; }
			set { constants.P325 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 326)]
		public Vector2 ControlPoint326
		{
			get { return constants.P326; }
			set { constants.P326 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 327)]
		public Vector2 ControlPoint327
		{
			get { return constants.P327; }
			set { constants.P327 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 328)]
		public Vector2 ControlPoint328
		{
			get { return constants.P328; }
			set { constants.P328 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 329)]
		public Vector2 ControlPoint329
		{
			get { return constants.P329; }
			set { constants.P329 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 330)]
		public Vector2 ControlPoint330
		{
			get { return constants.P330; }
			// Worked example: ControlPoint330 = new Vector2(0.25f, 0.75f) sets P330 to (0.25,
			// 0.75), and one UpdateConstants call follows. Reading ControlPoint330 afterwards
			// returns (0.25, 0.75).
			set { constants.P330 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 331)]
		public Vector2 ControlPoint331
		{
			get { return constants.P331; }
			set { constants.P331 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 332)]
		public Vector2 ControlPoint332
		{
			get { return constants.P332; }
			set { constants.P332 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 333)]
		public Vector2 ControlPoint333
		{
			get { return constants.P333; }
			set { constants.P333 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 334)]
		public Vector2 ControlPoint334
		{
			get { return constants.P334; }
			set { constants.P334 = value; UpdateConstants(); }
		}

		/// <summary>
		/// Three numbers appear in each member: the attribute id, the ControlPoint suffix and the P
		/// suffix. They are equal throughout. Changing one without the others would tie id 335 to a
		/// different stored vector than the property name suggests.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 335)]
		public Vector2 ControlPoint335
		{
			get { return constants.P335; }
			set { constants.P335 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 336)]
		public Vector2 ControlPoint336
		{
			get { return constants.P336; }
			set { constants.P336 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 337)]
		public Vector2 ControlPoint337
		{
			get { return constants.P337; }
			set { constants.P337 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 338)]
		public Vector2 ControlPoint338
		{
			get { return constants.P338; }
			set { constants.P338 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 339)]
		public Vector2 ControlPoint339
		{
			get { return constants.P339; }
			set { constants.P339 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 340)]
		public Vector2 ControlPoint340
		{
			get { return constants.P340; }
			set { constants.P340 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 341)]
		public Vector2 ControlPoint341
		{
			get { return constants.P341; }
			set { constants.P341 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 342)]
		public Vector2 ControlPoint342
		{
			get { return constants.P342; }
			// The setter replaces both components at once. A vector whose X alone was edited
			// through a copy is still stored whole, and UpdateConstants runs once for that
			// assignment, not once per component.
			set { constants.P342 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 343)]
		public Vector2 ControlPoint343
		{
			get { return constants.P343; }
			set { constants.P343 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 344)]
		public Vector2 ControlPoint344
		{
			get { return constants.P344; }
			set { constants.P344 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 345)]
		public Vector2 ControlPoint345
		{
			get { return constants.P345; }
			set { constants.P345 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 346)]
		public Vector2 ControlPoint346
		{
			get { return constants.P346; }
			set { constants.P346 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 347)]
		public Vector2 ControlPoint347
		{
			get { return constants.P347; }
			set { constants.P347 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 348)]
		public Vector2 ControlPoint348
		{
			get { return constants.P348; }
			set { constants.P348 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 349)]
		public Vector2 ControlPoint349
		{
			get { return constants.P349; }
			set { constants.P349 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 350)]
		public Vector2 ControlPoint350
		{
			get { return constants.P350; }
			set { constants.P350 = value; UpdateConstants(); }
		}

		/// <summary>
		/// Ids stay consecutive past 350. Each id from 312 to 417 is used by exactly one property
		/// in this part, so none is repeated.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 351)]
		public Vector2 ControlPoint351
		{
			get { return constants.P351; }
			set { constants.P351 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 352)]
		public Vector2 ControlPoint352
		{
			get { return constants.P352; }
			set { constants.P352 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 353)]
		public Vector2 ControlPoint353
		{
			get { return constants.P353; }
			set { constants.P353 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 354)]
		public Vector2 ControlPoint354
		{
			get { return constants.P354; }
			set { constants.P354 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 355)]
		public Vector2 ControlPoint355
		{
			get { return constants.P355; }
			set { constants.P355 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 356)]
		public Vector2 ControlPoint356
		{
			get { return constants.P356; }
			set { constants.P356 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 357)]
		public Vector2 ControlPoint357
		{
			get { return constants.P357; }
			set { constants.P357 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 358)]
		public Vector2 ControlPoint358
		{
			get { return constants.P358; }
			set { constants.P358 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 359)]
		public Vector2 ControlPoint359
		{
			get { return constants.P359; }
			set { constants.P359 = value; UpdateConstants(); }
		}

		/// <summary>
		/// 360 - 312 = 48, so ControlPoint360 is at position 48 from zero. That makes it the 49th
		/// of the 106 properties here.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 360)]
		public Vector2 ControlPoint360
		{
			get { return constants.P360; }
			set { constants.P360 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 361)]
		public Vector2 ControlPoint361
		{
			get { return constants.P361; }
			set { constants.P361 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 362)]
		public Vector2 ControlPoint362
		{
			get { return constants.P362; }
			set { constants.P362 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 363)]
		public Vector2 ControlPoint363
		{
			get { return constants.P363; }
			set { constants.P363 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 364)]
		public Vector2 ControlPoint364
		{
			get { return constants.P364; }
			set { constants.P364 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 365)]
		public Vector2 ControlPoint365
		{
			get { return constants.P365; }
			set { constants.P365 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 366)]
		public Vector2 ControlPoint366
		{
			// Every setter in this block ends with UpdateConstants. A whole-vector assignment
			// through one of these properties is therefore the only way they change constants, and
			// it is always followed by that call.
			get { return constants.P366; }
			set { constants.P366 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 367)]
		public Vector2 ControlPoint367
		{
			get { return constants.P367; }
			set { constants.P367 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 368)]
		public Vector2 ControlPoint368
		{
			get { return constants.P368; }
			set { constants.P368 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 369)]
		public Vector2 ControlPoint369
		{
			get { return constants.P369; }
			set { constants.P369 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 370)]
		public Vector2 ControlPoint370
		{
			get { return constants.P370; }
			set { constants.P370 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 371)]
		public Vector2 ControlPoint371
		{
			get { return constants.P371; }
			set { constants.P371 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 372)]
		public Vector2 ControlPoint372
		{
			get { return constants.P372; }
			set { constants.P372 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 373)]
		public Vector2 ControlPoint373
		{
			get { return constants.P373; }
			set { constants.P373 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 374)]
		public Vector2 ControlPoint374
		{
			// The getter does not touch UpdateConstants or any other state. A read between two
			// writes returns whatever the most recent write to P374 stored.
			get { return constants.P374; }
			set { constants.P374 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 375)]
		public Vector2 ControlPoint375
		{
			get { return constants.P375; }
			set { constants.P375 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 376)]
		public Vector2 ControlPoint376
		{
			get { return constants.P376; }
			set { constants.P376 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 377)]
		public Vector2 ControlPoint377
		{
			get { return constants.P377; }
			set { constants.P377 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 378)]
		public Vector2 ControlPoint378
		{
			get { return constants.P378; }
			set { constants.P378 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 379)]
		public Vector2 ControlPoint379
		{
			get { return constants.P379; }
			set { constants.P379 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 380)]
		public Vector2 ControlPoint380
		{
			get { return constants.P380; }
			set { constants.P380 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 381)]
		public Vector2 ControlPoint381
		{
			get { return constants.P381; }
			set { constants.P381 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 382)]
		public Vector2 ControlPoint382
		{
			// Writing two points in a row, for example ControlPoint382 then ControlPoint383, makes
			// two UpdateConstants calls. The first call runs while P383 still holds its older
			// value.
			get { return constants.P382; }
			set { constants.P382 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 383)]
		public Vector2 ControlPoint383
		{
			get { return constants.P383; }
			set { constants.P383 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 384)]
		public Vector2 ControlPoint384
		{
			get { return constants.P384; }
			set { constants.P384 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 385)]
		public Vector2 ControlPoint385
		{
			get { return constants.P385; }
			set { constants.P385 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 386)]
		public Vector2 ControlPoint386
		{
			get { return constants.P386; }
			set { constants.P386 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 387)]
		public Vector2 ControlPoint387
		{
			get { return constants.P387; }
			set { constants.P387 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 388)]
		public Vector2 ControlPoint388
		{
			get { return constants.P388; }
			set { constants.P388 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 389)]
		public Vector2 ControlPoint389
		{
			get { return constants.P389; }
			set { constants.P389 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 390)]
		public Vector2 ControlPoint390
		{
			// (0, 0) is stored as readily as any other vector. The setter treats a zero vector no
			// differently, and still follows it with UpdateConstants.
			get { return constants.P390; }
			set { constants.P390 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 391)]
		public Vector2 ControlPoint391
		{
			get { return constants.P391; }
			set { constants.P391 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 392)]
		public Vector2 ControlPoint392
		{
			get { return constants.P392; }
			set { constants.P392 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 393)]
		public Vector2 ControlPoint393
		{
			get { return constants.P393; }
			set { constants.P393 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 394)]
		public Vector2 ControlPoint394
		{
			get { return constants.P394; }
			set { constants.P394 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 395)]
		public Vector2 ControlPoint395
		{
			get { return constants.P395; }
			set { constants.P395 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 396)]
		public Vector2 ControlPoint396
		{
			get { return constants.P396; }
			set { constants.P396 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 397)]
		public Vector2 ControlPoint397
		{
			get { return constants.P397; }
			set { constants.P397 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 398)]
		public Vector2 ControlPoint398
		{
			get { return constants.P398; }
			set { constants.P398 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 399)]
		public Vector2 ControlPoint399
		{
			get { return constants.P399; }
			set { constants.P399 = value; UpdateConstants(); }
		}

		/// <summary>
		/// Ids pass 399 into the four hundreds with no gap. Id 400 directly follows 399, so the
		/// position rule still holds: 400 - 312 = 88.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 400)]
		public Vector2 ControlPoint400
		{
			get { return constants.P400; }
			set { constants.P400 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 401)]
		public Vector2 ControlPoint401
		{
			get { return constants.P401; }
			set { constants.P401 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 402)]
		public Vector2 ControlPoint402
		{
			get { return constants.P402; }
			set { constants.P402 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 403)]
		public Vector2 ControlPoint403
		{
			get { return constants.P403; }
			set { constants.P403 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 404)]
		public Vector2 ControlPoint404
		{
			get { return constants.P404; }
			set { constants.P404 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 405)]
		public Vector2 ControlPoint405
		{
			get { return constants.P405; }
			set { constants.P405 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 406)]
		public Vector2 ControlPoint406
		{
			get { return constants.P406; }
			set { constants.P406 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 407)]
		public Vector2 ControlPoint407
		{
			get { return constants.P407; }
			set { constants.P407 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 408)]
		public Vector2 ControlPoint408
		{
			// The new value reaches constants only through this setter's own assignment. If the
			// write to P408 were removed, UpdateConstants would still run, but P408 would keep its
			// old vector.
			get { return constants.P408; }
			set { constants.P408 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 409)]
		public Vector2 ControlPoint409
		{
			get { return constants.P409; }
			set { constants.P409 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 410)]
		public Vector2 ControlPoint410
		{
			get { return constants.P410; }
			set { constants.P410 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 411)]
		public Vector2 ControlPoint411
		{
			get { return constants.P411; }
			set { constants.P411 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 412)]
		public Vector2 ControlPoint412
		{
			get { return constants.P412; }
			set { constants.P412 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 413)]
		public Vector2 ControlPoint413
		{
			get { return constants.P413; }
			set { constants.P413 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 414)]
		public Vector2 ControlPoint414
		{
			get { return constants.P414; }
			set { constants.P414 = value; UpdateConstants(); }
		}

		[CustomEffectProperty(PropertyType.Vector2, 415)]
		public Vector2 ControlPoint415
		{
			get { return constants.P415; }
			set { constants.P415 = value; UpdateConstants(); }
		}

		/// <summary>
		/// Id 416 is the second to last here: 416 - 312 = 104, so it sits at position 104 from
		/// zero.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 416)]
		public Vector2 ControlPoint416
		{
			get { return constants.P416; }
			set { constants.P416 = value; UpdateConstants(); }
		}

		/// <summary>
		/// Id 417 closes this block: 417 - 312 + 1 = 106 properties in all. Adding a further point
		/// means a new property with id 418 that wraps P418, written the same way, with the write
		/// before UpdateConstants.
		/// </summary>
		[CustomEffectProperty(PropertyType.Vector2, 417)]
		public Vector2 ControlPoint417
		{
			get { return constants.P417; }
			// As in every setter above, P417 is assigned first and UpdateConstants is called
			// second, so the call always sees the vector just written.
			set { constants.P417 = value; UpdateConstants(); }
		}
	}
}
