// Plain stand-in for the game's Node.js server, account part: devices and players kept in memory,
// sign-in (init_device, init_user and the pushes that follow), team name, avatar, daily reward,
// tutorial, settings, Facebook link/restore, reset, wallet (coins, cash, stamina, experience).
'use strict';

const STAMINA_MAX = 5;
const STAMINA_REGEN_S = 900; // one stamina point back every 15 minutes
const DAILY = [['DAY 1', '100 COIN'], ['DAY 2', '150 COIN'], ['DAY 3', '1 STAMINA'], ['DAY 4', '200 COIN'],
  ['DAY 5', '5 CASH'], ['DAY 6', '300 COIN'], ['DAY 7', '10 CASH']];

module.exports = (ctx) => {
  const users = () => ctx.st.users;
  const day = (offset) => new Date(Date.now() + (offset || 0) * 86400000).toISOString().slice(0, 10);

  ctx.newUser = (o) => {
    const u = Object.assign({
      uuid: ctx.id('u'), name: '', authname: null, photo: '', locale: '', country: '', level: 1, exp: 0,
      cash: 20, coin: 200, stamina: STAMINA_MAX, maxStamina: STAMINA_MAX, unlimited: 0, staminaAt: Date.now(),
      tutorial: 0, oauthsrc: null, oauthid: '', bot: false, reset: false, duid: null, lockedDuids: [],
      settings: { music: 1, sfx: 1, request: 1, tournament: 1, stamina: 1 },
      stats: { played: 0, won: 0, draw: 0, lost: 0, goals: 0, saves: 0 }, events: [], last: [],
      titles: [], daily: { claimed: 0, date: null }, ach: {}, unclaimed: [], liked: false, active: true,
    }, o);
    users().set(u.uuid, u);
    return u;
  };

  // The player a request comes from: the socket's signed-in player, else the payload's uuid.
  ctx.me = (s, d) => {
    const u = users().get(s.data.uuid) || users().get(d.uuid || d.host || d.initiator);
    if (!u || u.bot) { ctx.err(s, 'DEVICE_NOT_LOGIN'); return null; }
    return u;
  };

  ctx.maxPoints = (u) => u.level * 100;

  ctx.staminaNow = (u) => {
    const now = Date.now();
    if (u.stamina >= u.maxStamina) { u.staminaAt = now; return 0; }
    const gained = Math.floor((now - u.staminaAt) / 1000 / STAMINA_REGEN_S);
    if (gained > 0) { u.stamina = Math.min(u.maxStamina, u.stamina + gained); u.staminaAt += gained * STAMINA_REGEN_S * 1000; }
    if (u.stamina >= u.maxStamina) { u.staminaAt = now; return 0; }
    return STAMINA_REGEN_S - Math.floor((now - u.staminaAt) / 1000);
  };

  // Starting a match costs one stamina; returns null when it was paid, else the seconds to the next point.
  ctx.useStamina = (u) => {
    if (u.bot || u.unlimited) return null;
    const next = ctx.staminaNow(u);
    if (u.stamina <= 0) return next || STAMINA_REGEN_S;
    if (u.stamina >= u.maxStamina) u.staminaAt = Date.now();
    u.stamina--;
    ctx.push(u, 'stamina');
    return null;
  };

  // Pushes the refresh_* events for the named parts of a player's wallet.
  ctx.push = (u, ...parts) => {
    if (u.bot) return;
    for (const p of parts) {
      if (p === 'coin') ctx.toUser(u.uuid, 'refresh_coin', { amount: u.coin });
      if (p === 'cash') ctx.toUser(u.uuid, 'refresh_cash', { amount: u.cash });
      if (p === 'stamina') { ctx.staminaNow(u); ctx.toUser(u.uuid, 'refresh_stamina', { stamina: u.stamina, unlimited: u.unlimited }); }
      if (p === 'exp') ctx.toUser(u.uuid, 'refresh_exppoint', { exppoint: u.exp, max_points: ctx.maxPoints(u), level: u.level });
    }
  };

  ctx.grant = (u, unit, qty) => {
    qty = Number(qty) || 0;
    if (unit === 'COIN') { u.coin += qty; ctx.push(u, 'coin'); }
    else if (unit === 'CASH') { u.cash += qty; ctx.push(u, 'cash'); }
    else if (unit === 'STAMINA') { ctx.staminaNow(u); u.stamina += qty; ctx.push(u, 'stamina'); }
  };

  ctx.addExp = (u, n) => {
    u.exp += n;
    while (u.exp >= ctx.maxPoints(u)) { u.exp -= ctx.maxPoints(u); u.level++; }
  };

  ctx.userInit = (u, status) => ({
    status, uuid: u.uuid, name: u.name, points: u.exp, max_points: ctx.maxPoints(u), level: u.level, cash: u.cash,
    coin: u.coin, stamina: (ctx.staminaNow(u), u.stamina), max_stamina: u.maxStamina, stamina_unlimited: u.unlimited,
    photo: u.photo, oauthsrc: u.oauthsrc, oauthid: u.oauthid || '', trophies: ctx.trophies(u).map((t) => ({ icon: t.icon })),
    country: u.country, tutorial: u.tutorial,
  });

  // Binds the socket to the player and sends init_user followed by the sign-in pushes.
  function signIn(s, u, status) {
    if (s.data.uuid && s.data.uuid !== u.uuid) { s.leave('u:' + s.data.uuid); ctx.signedOut(s.data.uuid); }
    const wasOnline = ctx.online(u.uuid);
    s.data.uuid = u.uuid;
    s.join('u:' + u.uuid);
    ctx.reply(s, 'init_user', ctx.userInit(u, status));
    const st = u.settings;
    ctx.reply(s, 'settings', { audio: { music: st.music, sfx: st.sfx }, notify: { request: st.request, tournament: st.tournament, stamina: st.stamina } });
    ctx.push(u, 'coin', 'cash', 'stamina', 'exp');
    const others = [...users().values()].filter((o) => o.uuid !== u.uuid && ctx.online(o.uuid)).map((o) => o.uuid);
    ctx.reply(s, 'online_status', { list: others });
    if (!wasOnline) s.broadcast.emit('online_new', { user: u.uuid });
    if (ctx.st.maintenance) ctx.reply(s, 'under_maintenance', ctx.st.maintenance);
    ctx.deliverRewards(u);
  }

  ctx.signedOut = (uuid) => {
    if (!ctx.online(uuid)) ctx.io.emit('online_remove', { user: uuid });
  };

  // Unclaimed leaderboard and tournament prizes are pushed at sign-in and whenever they fall due.
  ctx.deliverRewards = (u) => {
    const lb = u.unclaimed.filter((r) => r.kind === 'leaderboard').map((r) => r.data);
    const tw = u.unclaimed.filter((r) => r.kind === 'tournament').map((r) => r.data);
    if (lb.length) ctx.toUser(u.uuid, 'leaderboard_won', { list: lb });
    if (tw.length) ctx.toUser(u.uuid, 'tournament_won', { list: tw });
  };

  function dailyState(u) {
    const d = u.daily;
    if (d.date === day()) return { streak: d.claimed, canClaim: -1 };
    const streak = d.date === day(-1) && d.claimed < DAILY.length ? d.claimed : 0;
    return { streak, canClaim: streak };
  }

  function nameTaken(name, uuid) {
    const n = name.trim().toLowerCase();
    return [...users().values()].some((o) => o.uuid !== uuid && !o.reset && o.name && o.name.toLowerCase() === n);
  }

  return {
    init_device(s, d) {
      let dev = ctx.st.devices.get(d.duid);
      if (!dev) { dev = { duid: ctx.id('d'), platform: d.platform || '', token: '', uuid: null }; ctx.st.devices.set(dev.duid, dev); }
      dev.token = d.device_token || dev.token;
      s.data.duid = dev.duid;
      ctx.reply(s, 'init_device', { duid: dev.duid });
    },

    init_user(s, d) {
      const dev = ctx.st.devices.get(s.data.duid);
      if (!dev) return ctx.err(s, 'DEVICE_NOT_LOGIN');
      let u;
      let status = 'OK';
      if (d.uuid) {
        u = users().get(d.uuid);
        if (!u || u.bot || u.reset) return ctx.reply(s, 'init_user', { status: 'INVALID' });
        if (u.lockedDuids.includes(dev.duid)) return ctx.err(s, 'LOGGED_IN_TO_ANOTHER_DEVICE');
      } else {
        u = ctx.newUser({ duid: dev.duid });
        status = 'NEW';
      }
      dev.uuid = u.uuid;
      u.duid = dev.duid;
      signIn(s, u, status);
    },

    check_screenname(s, d) {
      ctx.reply(s, 'checked_screenname', { status: nameTaken(d.screenname || '', d.uuid || s.data.uuid) ? 'TAKEN' : 'OK' });
    },

    register(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const name = (d.screenname || '').trim();
      if (!name) return ctx.err(s, 'INCOMPLETE_INFORMATION');
      if (nameTaken(name, u.uuid)) return ctx.reply(s, 'registered', { status: 'SCREENNAME_TAKEN' });
      u.name = name;
      u.locale = d.locale || '';
      u.country = u.country || (/^[A-Z]{2}$/.test(u.locale) ? u.locale : '');
      u.tutorial = 0;
      ctx.reply(s, 'registered', { status: 'OK' });
    },

    update_photo(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      u.photo = d.new_photo || u.photo;
      ctx.reply(s, 'photo_updated', { photo: u.photo });
    },

    list_reward(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const { streak, canClaim } = dailyState(u);
      const list = DAILY.map(([name, amount], i) => ({ canclaim: i === canClaim ? 1 : 0, claimed: i < streak ? 1 : 0, name, amount }));
      ctx.reply(s, 'reward_list', { frequency: 'DAILY', list });
    },

    claim_reward(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const { canClaim } = dailyState(u);
      if (canClaim < 0 || Number(d.day) !== canClaim + 1) return ctx.reply(s, 'reward_claimed', { status: 'NOT_CLAIMABLE' });
      const [qty, unit] = DAILY[canClaim][1].split(' ');
      u.daily = { claimed: canClaim + 1, date: day() };
      ctx.grant(u, unit, qty);
      ctx.reply(s, 'reward_claimed', { status: 'OK', day: canClaim + 1, amount: DAILY[canClaim][1] });
    },

    // The older single-day form of the daily reward (the client's "reward" reply).
    get_reward(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const { streak, canClaim } = dailyState(u);
      const i = canClaim >= 0 ? canClaim : Math.max(0, streak - 1);
      ctx.reply(s, 'reward', { day: i + 1, frequency: 'DAILY', name: DAILY[i][0], amount: DAILY[i][1] });
    },

    logout(s) {
      if (!s.data.uuid) return;
      s.leave('u:' + s.data.uuid);
      ctx.signedOut(s.data.uuid);
      s.data.uuid = null;
    },

    view_tutorial(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      u.tutorial = 1;
      ctx.reply(s, 'view_tutorial', {});
    },

    save_setting(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const v = (x, old) => (x === undefined ? old : Number(x) === 1 ? 1 : 0);
      const st = u.settings;
      Object.assign(st, { music: v(d.music, st.music), sfx: v(d.sfx, st.sfx), request: v(d.notifyrequest, st.request),
        tournament: v(d.notifytournament, st.tournament), stamina: v(d.notifystamina, st.stamina) });
    },

    reset_account(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      u.reset = true;
      const dev = ctx.st.devices.get(u.duid);
      if (dev) dev.uuid = null;
      s.leave('u:' + u.uuid);
      s.data.uuid = null;
      ctx.signedOut(u.uuid);
      ctx.reply(s, 'reset_account', {});
    },

    link_account(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const owner = [...users().values()].find((o) => o.oauthid && o.oauthid === d.oauthid && !o.reset);
      // The client restores at once on HAS_LINKAGE and asks first on OAUTH_USED ("You are playing on
      // another device..."): it asks when this player has a team or the owner is online elsewhere.
      if (owner && owner.uuid !== u.uuid) return ctx.reply(s, 'linked_account', { status: u.name || ctx.online(owner.uuid) ? 'OAUTH_USED' : 'HAS_LINKAGE' });
      Object.assign(u, { oauthsrc: d.oauthsrc || 'FACEBOOK', oauthid: d.oauthid || '', authname: d.oauthname || null });
      ctx.reply(s, 'linked_account', { status: 'OK' });
    },

    // Moves the account that owns this Facebook id to the asking device, then signs it in there.
    restore_account(s, d) {
      const owner = [...users().values()].find((o) => o.oauthid && o.oauthid === d.oauthid && !o.reset);
      if (!owner) return ctx.err(s, 'NO_OAUTH_FOUND');
      const dev = ctx.st.devices.get(s.data.duid);
      if (!dev) return ctx.err(s, 'DEVICE_NOT_LOGIN');
      const old = users().get(s.data.uuid);
      if (old && old.uuid !== owner.uuid && !old.name) old.reset = true;
      if (owner.duid && owner.duid !== dev.duid) {
        owner.lockedDuids.push(owner.duid);
        ctx.toUser(owner.uuid, 'error', { code: 'LOGGED_IN_TO_ANOTHER_DEVICE' });
        ctx.io.in('u:' + owner.uuid).socketsLeave('u:' + owner.uuid);
      }
      owner.lockedDuids = owner.lockedDuids.filter((x) => x !== dev.duid);
      owner.duid = dev.duid;
      dev.uuid = owner.uuid;
      ctx.reply(s, 'restored_account', { uuid: owner.uuid });
      signIn(s, owner, 'OK');
    },

    get_friends_details(s, d) {
      const ids = String(d.list || '').split(',').filter(Boolean);
      const list = [...users().values()].filter((o) => o.oauthid && ids.includes(o.oauthid) && !o.reset).map((o) => ({
        uuid: o.uuid, name: o.name, oauthoname: o.authname || '', level: o.level, photo: o.photo,
        lastgames: o.last.length ? o.last.slice(-5).join(' ') : null,
      }));
      ctx.reply(s, 'friends_details', { list });
    },

    like_facebook(s, d) {
      const u = ctx.me(s, d);
      if (!u || u.liked) return;
      u.liked = true;
      ctx.grant(u, 'COIN', 50);
    },

    refresh_possession(s, d) {
      const u = ctx.me(s, d);
      if (u) ctx.push(u, 'coin', 'cash', 'stamina', 'exp');
    },

    update_app_status(s, d) {
      const u = users().get(s.data.uuid);
      if (u) u.active = String(d.active) !== '0';
    },

    confirm_maintenance() {},
  };
};
